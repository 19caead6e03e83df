/*
 * Holds a platform raised by distance above its resting spot and drops it with a bouncing ease
 * once armed. Update runs a two-stage check: in Idle, a downward ray that hits anything with a
 * GenericPlatform on it or its parents moves the state to Primed. In Primed, a ray that hits the
 * player plays the fall and sets the state to Fallen, and nothing more happens until Activate or
 * OnDespawn returns it to Idle. Settings pass to and from PlatformThumperInfo and the on-screen
 * GUI, and Refresh calls Activate.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;

public class PlatformThumper : GenericPlatform
{
    public float distance;
    public float duration = 2f;
    protected Tweener moveTween;
    public Transform horizontalPivot;
    public bool hasFallen;
    public PlatformThumperState state;
    /// <summary>
    /// Limits which layers the downward rays can hit.
    /// </summary>
    public LayerMask layerMask;

    protected float parsedDuration;

    public override void ApplySettings(TowerObjectInfo objectInfo)
    {
        PlatformThumperInfo info = (PlatformThumperInfo)objectInfo;

        base.ApplySettings(objectInfo);

        distance = info.distance;
        duration = info.duration;
    }

    public override TowerObjectInfo GetPlatformInfo()
    {
        PlatformThumperInfo info = new PlatformThumperInfo();
        info.prefabName = name;
        info.rotation = transform.rotation;
        info.position = transform.position;
        info.distance = distance;
        info.duration = duration;
        info.instanceID = instanceID;

        return info;
    }

    public override void EditorGUIOptions()
    {
        base.EditorGUIOptions();

        GUILayout.BeginVertical();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Distance ");
        float parsedDistance;
        if (float.TryParse(GUILayout.TextField(distance.ToString()), out parsedDistance))
        {
            distance = parsedDistance;
        }
        GUILayout.EndHorizontal();
        distance = GUILayout.HorizontalSlider(distance, 0, 100, GUILayout.MinWidth(100.0f));

        GUILayout.BeginHorizontal();
        GUILayout.Label("Duration");
        string inputString = GUILayout.TextField(duration.ToString("0.0######"));
        if (float.TryParse(inputString, out parsedDuration))
        {
            duration = parsedDuration;
        }
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();

        if (GUILayout.Button("Refresh"))
        {
            Activate();
        }
    }

    protected override void Update()
    {
        base.Update();

        // Nothing is checked before the first Activate, because until then there is no tween.
        if (moveTween != null)
        {
            switch (state)
            {
                case PlatformThumperState.Idle:
                    RaycastHit hit;
                    // The ray runs up to 100 units from the inner pivot along its negative up
                    // axis.
                    if (Physics.Raycast(innerPivot.position, -innerPivot.up, out hit, 100f, layerMask.value))
                    {
                        if (hit.transform.GetComponentInParent<GenericPlatform>() != null)
                        {
                            state = PlatformThumperState.Primed;
                        }
                    }
                    break;
                case PlatformThumperState.Primed:
                    if (Physics.Raycast(innerPivot.position, -innerPivot.up, out hit, 100f, layerMask.value))
                    {

                        // Triggers only when the hit transform is the player's own transform.
                        if (hit.transform == PlayerController.instance.transform)
                        {
                            // Play resumes the fall that Activate left paused. Fallen has no case,
                            // so the fall happens once per activation.
                            moveTween.Play();
                            state = PlatformThumperState.Fallen;
                        }
                    }
                    break;
            }
        }
    }

    public override void Activate()
    {
        base.Activate();

        state = PlatformThumperState.Idle;
        // The old tween is killed without a rewind, since the pivot is placed explicitly on the
        // next line.
        if (moveTween != null)
            moveTween.Kill();
        // The pivot is raised to distance so that the tween falls from there to local zero.
        horizontalPivot.localPosition = new Vector3(0, distance, 0);

        // The target is an absolute zero with no loops, so this is a single fall. It is paused at
        // once so that it waits for the trigger.
        moveTween = HOTween.To(horizontalPivot, duration, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0), false).UpdateType(UpdateType.Update).Ease(EaseType.EaseOutBounce));
        moveTween.Pause();
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // Marks the resting point, with the raised starting point drawn below it.
        Gizmos.DrawSphere(transform.TransformDirection(new Vector3(0, 0, innerPivot.transform.localPosition.z)) + transform.position, 5);
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(transform.TransformDirection(new Vector3(0, distance, innerPivot.transform.localPosition.z)) + transform.position, 5);
    }

    public override void OnDespawn()
    {
        base.OnDespawn();
        // Raises the pivot and clears the state so that a later reuse starts raised and back in
        // Idle.
        horizontalPivot.localPosition = new Vector3(0, distance, 0);
        state = PlatformThumperState.Idle;
    }
}

[System.Serializable]
public class PlatformThumperInfo : TowerObjectInfo
{
    public float distance;
    public float duration;

    public override object Clone()
    {
        PlatformThumperInfo clone = new PlatformThumperInfo
        {
            prefabName = prefabName,
            rotation = rotation,
            position = position,
            instanceID = instanceID,
            duration = duration,
            distance = distance
        };

        return clone;
    }
}
