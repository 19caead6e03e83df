/*
 * Swings a ball on a pivot back and forth like a pendulum. The swing tween is built in Awake and
 * rebuilt by Activate from the current settings, which come from the editor fields or
 * ApplySettings; the settings are stored in a SpikeRotatorInfo, and OnDespawn pauses the tween.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class SwingingBall : GenericPlatform
{
    public Transform swingingPivot;

    protected Sequence moveTween;
    protected float timeOffset;
    protected bool clockwiseMotion;
    protected float duration = 3.0f;
    protected float parsedDuration;
    protected float parsedTimeOffset;

    protected override void Awake()
    {
        base.Awake();
        CreateSwingingAnimation();
    }

    public override void Activate()
    {
        base.Activate();
        CreateSwingingAnimation();
        // Seeks to real time plus timeOffset instead of zero, so the phase depends on the clock
        // and the offset rather than on when Activate ran.
        moveTween.GoToAndPlay(Time.realtimeSinceStartup + timeOffset);
    }

    public override void EditorGUIOptions()
    {
        base.EditorGUIOptions();

        GUILayout.BeginVertical();
        clockwiseMotion = GUILayout.Toggle(clockwiseMotion, "clockwisemotion");

        GUILayout.BeginHorizontal();
        GUILayout.Label("Duration");
        string result = GUILayout.TextField(duration.ToString("0.0######"));
        if (float.TryParse(result, out parsedDuration))
        {
            duration = parsedDuration;
        }

        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("TimeOffset");
        result = GUILayout.TextField(timeOffset.ToString("0.0######"));
        if (float.TryParse(result, out parsedTimeOffset))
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

    public override void ApplySettings(TowerObjectInfo objectInfo)
    {
        // Settings travel in a SpikeRotatorInfo, matching GetPlatformInfo; any other info type
        // throws InvalidCastException.
        SpikeRotatorInfo rotatorInfo = (SpikeRotatorInfo)objectInfo;
        base.ApplySettings(objectInfo);
        duration = rotatorInfo.duration;
        timeOffset = rotatorInfo.timeOffset;
        clockwiseMotion = rotatorInfo.clockwiseMotion;
    }

    public override TowerObjectInfo GetPlatformInfo()
    {
        return new SpikeRotatorInfo
        {
            prefabName = name,
            rotation = transform.rotation,
            position = transform.position,
            timeOffset = timeOffset,
            duration = duration,
            clockwiseMotion = clockwiseMotion,
            instanceID = instanceID
        };
    }

    void CreateSwingingAnimation()
    {
        if (moveTween != null)
        {
            moveTween.Pause();
            moveTween.Rewind();
            moveTween.Kill();
        }

        float maxAngle = 116;
        // The pivot first snaps to one end of the arc, +116 degrees about Z when clockwise, -116
        // otherwise.
        swingingPivot.localRotation = Quaternion.Euler(0, 0, maxAngle * (clockwiseMotion ? 1 : -1));
        moveTween = new Sequence(new SequenceParms().AutoKill(false)
            .Loops(-1, LoopType.Yoyo));
        // The swing width is (116 - 90) * 2 + 180 = 232 degrees, applied relative and against the
        // start side, so clockwise goes from 116 to -116; yoyo looping then swings it back, each
        // way taking duration seconds.
        float targetAngle = ((maxAngle - 90) * 2 + 180) * (clockwiseMotion ? -1 : 1);
        moveTween.Append(HOTween.To(swingingPivot, duration, new TweenParms().Prop("localRotation", new Vector3(0, 0, targetAngle), true).Ease(EaseType.EaseInOutQuad)));
    }

    public override void OnDespawn()
    {
        if (moveTween != null)
        {
            moveTween.Pause();
        }

        base.OnDespawn();
    }
}
