/*
 * Moves a platform back and forth without end, either straight up or along an arc around the
 * pivot's vertical axis, with the distance converted to an angle by the inner pivot's radius.
 * Settings pass to and from MoveablePlatformInfo, can be edited in the on-screen GUI, and are
 * turned into a new tween by Activate, which the Refresh button calls. Each time the tween reaches
 * an end, OnCompleteAnimationStep runs so that subtypes can react. In the editor, gizmos mark both
 * end points.
 */
using UnityEngine;
using Holoville.HOTween;
using System;

public class MoveablePlatform : GenericPlatform 
{
    /// <summary>
    /// For Vertical this is a height in local units; for Horizontal it is an arc length measured at
    /// the inner pivot's radius.
    /// </summary>
    public float distance;
    public float timeOffset;
    public bool reverseMotion;
    public float duration = 2f;
    public PlatformDirection platformDirection;

    public Transform horizontalPivot;

    protected Tweener moveTween;
    protected float parsedDuration;
    protected float parsedTimeOffset;

    public override void ApplySettings(TowerObjectInfo objectInfo)
    {
        MoveablePlatformInfo info = (MoveablePlatformInfo)objectInfo;

        base.ApplySettings(objectInfo);

        distance = info.distance;
        platformDirection = info.platformDirection;
        duration = info.duration;
        timeOffset = info.timeOffset;
        reverseMotion = info.reverseMotion;
    }

    public override TowerObjectInfo GetPlatformInfo()
    {
        MoveablePlatformInfo info = new MoveablePlatformInfo();
        info.prefabName = name;
        info.rotation = transform.rotation;
        info.position = transform.position;
        info.distance = distance;
        info.platformDirection = platformDirection;
        info.timeOffset = timeOffset;
        info.duration = duration;
        info.reverseMotion = reverseMotion;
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
        // The parsed text is drawn first and the slider second, so both show the value from the
        // same pass.
        if (float.TryParse(GUILayout.TextField(distance.ToString()), out parsedDistance))
        {
            distance = parsedDistance;
        }
        GUILayout.EndHorizontal();
        distance = GUILayout.HorizontalSlider(distance, 0, 100, GUILayout.MinWidth(100.0f));

        var availablePlatformDirections = Enum.GetNames(typeof(PlatformDirection));
        // The grid lists the enum names in declaration order and uses the current value cast to
        // int as the selected index, so the enum values must equal their positions, 0, 1, and so
        // on.
        platformDirection = (PlatformDirection)Enum.Parse(typeof(PlatformDirection), availablePlatformDirections[GUILayout.SelectionGrid((int)platformDirection, availablePlatformDirections, 1)]);

        GUILayout.BeginHorizontal();
        GUILayout.Label("Duration");
        string inputString = GUILayout.TextField(duration.ToString("0.0######"));
        if (float.TryParse(inputString, out parsedDuration))
        {
            duration = parsedDuration;
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Time Offset");
        inputString = GUILayout.TextField(timeOffset.ToString("0.0######"));
        if (float.TryParse(inputString, out parsedTimeOffset))
        {
            timeOffset = parsedTimeOffset;
        }
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();

        if (GUILayout.Button("Refresh"))
        {
            Activate();
        }
    }

    public override void Activate()
    {
        base.Activate();

        // The rotation is cleared before the new relative tween is built, so that an arc starts
        // from rest and not from where an earlier tween stopped.
        horizontalPivot.localRotation = Quaternion.identity;

        if (moveTween != null)
        {
            // The old tween is rewound before it is killed, which returns the pivot to that
            // tween's start.
            moveTween.Pause();
            moveTween.Rewind();
            moveTween.Kill();
        }

        // Arc length divided by radius gives radians, which are then converted to degrees. For
        // example, distance 10 at radius 50 gives 0.2 rad, about 11.46°; the inner pivot's z must
        // be nonzero.
        float angleDiff = distance / Mathf.Abs(innerPivot.localPosition.z) * Mathf.Rad2Deg;

        switch (platformDirection)
        {
            case PlatformDirection.Vertical:
                // The relative +distance target moves the pivot up from its current position. Each
                // half-trip of the yoyo calls OnCompleteAnimationStep.
                moveTween = HOTween.To(horizontalPivot, duration, new TweenParms().Prop("localPosition", new Vector3(0, distance, 0), true).Loops(-1, LoopType.Yoyo).UpdateType(UpdateType.Update).Ease(EaseType.EaseInOutQuad).OnStepComplete(() => { OnCompleteAnimationStep(); }));
                break;
            case PlatformDirection.Horizontal:
                moveTween = HOTween.To(horizontalPivot, duration, new TweenParms().Prop("localRotation", new Vector3(0, angleDiff, 0), true).Loops(-1, LoopType.Yoyo).UpdateType(UpdateType.Update).Ease(EaseType.EaseInOutQuad).OnStepComplete(() => { OnCompleteAnimationStep(); }));
                break;
        }
        // Starting at the real time plus the offset keeps platforms with equal settings in step
        // whenever they were activated.
        moveTween.GoToAndPlay(Time.realtimeSinceStartup + timeOffset);
    }

    /// <summary>
    /// Runs at each end of the motion; the base version does nothing.
    /// </summary>
    protected virtual void OnCompleteAnimationStep()
    {

    }

    void OnDrawGizmos()
    {
        switch (platformDirection)
        {
            case PlatformDirection.Vertical:
                Gizmos.color = Color.blue;
                Gizmos.DrawSphere(transform.TransformDirection(new Vector3(0, 0, innerPivot.transform.localPosition.z)) + transform.position, 5);
                Gizmos.color = Color.blue;
                // The vertical end point is the start point raised by distance.
                Gizmos.DrawSphere(transform.TransformDirection(new Vector3(0, distance, innerPivot.transform.localPosition.z)) + transform.position, 5);
                break;
            case PlatformDirection.Horizontal:
                float angleDiff = distance / Mathf.Abs(innerPivot.localPosition.z) * Mathf.Rad2Deg;
                Gizmos.color = Color.blue;
                Gizmos.DrawSphere(transform.TransformDirection(new Vector3(0, 0, innerPivot.transform.localPosition.z)) + transform.position, 5);
                Gizmos.color = Color.blue;
                // The horizontal end point is the start point turned around Y by the same angle
                // that Activate computes.
                Gizmos.DrawSphere(transform.TransformDirection(Quaternion.Euler(0, angleDiff, 0) * new Vector3(0, 0, innerPivot.transform.localPosition.z)) + transform.position, 5);
                break;
        }
    }

    public override void OnDespawn()
    {
        if (moveTween != null) 
            moveTween.Pause();

        base.OnDespawn();
    }

    /// <summary>
    /// Returns the angle in degrees between the player's rotation and the moving pivot's world
    /// rotation.
    /// </summary>
    protected override float GetAngleDiff()
    {
        return Quaternion.Angle(PlayerController.instance.transform.rotation, horizontalPivot.rotation);
    }
}

[Serializable]
public class MoveablePlatformInfo : TowerObjectInfo
{
    public float distance;
    public float timeOffset;
    public bool reverseMotion;
    public float duration;
    public PlatformDirection platformDirection;

    public override object Clone()
    {
        MoveablePlatformInfo clone = new MoveablePlatformInfo
        {
            prefabName = prefabName,
            rotation = rotation,
            position = position,
            instanceID = instanceID,
            duration = duration,
            timeOffset = timeOffset,
            distance = distance,
            reverseMotion = reverseMotion,
            platformDirection = platformDirection
        };

        return clone;
    }
}
