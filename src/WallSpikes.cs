/*
 * Wall spikes that extend from flat and retract in an endless loop. Awake caches the spike's full
 * scale; Activate rebuilds the loop from the duration, delay and offset, which are set in the
 * editor or by ApplySettings and saved by GetPlatformInfo; OnDespawn pauses it.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class WallSpikes : TowerObject
{
    public Transform spike;
    public Vector3 originalSpikeScaleVector;
    protected Sequence moveTween;
    protected float timeOffset;
    protected float delay = 0.5f;
    protected float duration = 0.5f;
    protected float parsedDuration;
    protected float parsedTimeOffset;
    protected float parsedDelay;

    protected override void Awake()
    {
        base.Awake();
        // Cached before any animation changes the scale, as the full size that every grow tween
        // targets.
        originalSpikeScaleVector = spike.localScale;
    }

    public override void EditorGUIOptions()
    {
        base.EditorGUIOptions();
        GUILayout.BeginVertical();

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

        GUILayout.BeginHorizontal();
        GUILayout.Label("Delay");
        result = GUILayout.TextField(delay.ToString("0.0######"));
        if (float.TryParse(result, out parsedDelay))
        {
            delay = parsedDelay;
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
        if (moveTween != null)
        {
            moveTween.Pause();
            moveTween.Rewind();
            moveTween.Kill();
        }

        moveTween = new Sequence(new SequenceParms().AutoKill(false)
            .Loops(-1, LoopType.Yoyo));

        // Flattens only the Y scale so the spike grows out along one axis.
        spike.localScale = Vector3.Scale(spike.localScale, new Vector3(1, 0, 1));
        // The grow starts delay seconds into the sequence and lasts duration; yoyo reverses the
        // whole sequence, so with the 0.5 defaults each cycle is 0.5 s flat, 0.5 s growing, then
        // 0.5 s shrinking and 0.5 s flat.
        moveTween.Insert(delay, HOTween.To(spike, duration, new TweenParms().Prop("localScale", originalSpikeScaleVector, false).Ease(EaseType.EaseOutBack)));
        // Seeks by real time plus timeOffset, so the phase follows the clock and the offset, not
        // the moment Activate ran.
        moveTween.GoToAndPlay(Time.realtimeSinceStartup + timeOffset);
    }

    public override void ApplySettings(TowerObjectInfo objectInfo)
    {
        // Throws InvalidCastException unless the info is a WallSpikeInfo.
        WallSpikeInfo wallSpikeInfo = (WallSpikeInfo)objectInfo;
        base.ApplySettings(objectInfo);
        duration = wallSpikeInfo.duration;
        timeOffset = wallSpikeInfo.timeOffset;
        delay = wallSpikeInfo.delay;
    }

    public override TowerObjectInfo GetPlatformInfo()
    {
        return new WallSpikeInfo
        {
            prefabName = name,
            rotation = transform.rotation,
            position = transform.position,
            timeOffset = timeOffset,
            duration = duration,
            delay = delay,
            instanceID = instanceID
        };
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
