/*
 * Spins the renderer's transform in full turns around local Z forever, at constant speed, one turn
 * every duration seconds, with the phase set by the real time plus an offset. Its settings are
 * stored in a MoveablePlatformInfo, of which only duration and timeOffset are read or written.
 * They can be edited in the on-screen GUI, whose Refresh button calls Activate again.
 */
using UnityEngine;
using Holoville.HOTween;

public class RotatingPlatform : GenericPlatform 
{

    private Tweener moveTween;
    public float timeOffset;
    public float duration = 3f;
    private float parsedDuration;
    private float parsedTimeOffset;

    public override void Activate()
    {
        base.Activate();

        // A tween from an earlier Activate is stopped and killed so that only one spin drives the
        // renderer.
        if (moveTween != null)
        {
            moveTween.Pause();
            moveTween.Rewind();
            moveTween.Kill();
        }

        // Incremental looping adds 360 degrees each cycle, so the angle keeps growing instead of
        // jumping back, and Linear keeps the speed constant.
        moveTween = HOTween.To(platformRenderer.transform, duration, new TweenParms().Prop("localRotation", new Vector3(0, 0, 360), true).Loops(-1, LoopType.Incremental).Ease(EaseType.Linear));
        // Platforms with equal settings turn in step whenever they were activated.
        moveTween.GoToAndPlay(Time.realtimeSinceStartup + timeOffset);
    }

    public override void OnDespawn()
    {
        // The tween is only paused here; the next Activate replaces it.
        if (moveTween != null) 
            moveTween.Pause();

        base.OnDespawn();
    }

    public override void ApplySettings(TowerObjectInfo objectInfo)
    {
        // The cast throws unless the info is a MoveablePlatformInfo; its distance, direction and
        // reverse fields are ignored.
        MoveablePlatformInfo info = (MoveablePlatformInfo)objectInfo;

        base.ApplySettings(objectInfo);

        duration = info.duration;
        timeOffset = info.timeOffset;
    }

    public override TowerObjectInfo GetPlatformInfo()
    {
        // Distance, direction and reverse keep their defaults in the saved info.
        MoveablePlatformInfo info = new MoveablePlatformInfo();
        info.prefabName = name;
        info.rotation = transform.rotation;
        info.position = transform.position;
        info.timeOffset = timeOffset;
        info.duration = duration;
        info.instanceID = instanceID;

        return info;
    }

    public override void EditorGUIOptions()
    {
        base.EditorGUIOptions();

        GUILayout.BeginVertical();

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
}
