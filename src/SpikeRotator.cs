/*
 * Makes a ring of spikes pop up and sink in turn, one after another around the ring. Editor fields
 * or ApplySettings set the duration, offset and direction; Activate rebuilds one looping tween per
 * spike with staggered start times; GetPlatformInfo saves the same three values; OnDespawn pauses
 * the tweens.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class SpikeRotator : GenericPlatform
{
    public Transform[] spikes;
    protected Sequence moveTween;
    protected float timeOffset;
    protected bool clockwiseMotion;
	protected float duration = 3.0f;
	
	protected float parsedDuration;
    protected float parsedTimeOffset;
	
    /// <summary>
    /// One looping sequence per spike, rebuilt on every Activate.
    /// </summary>
    private Sequence[] spikeTweens;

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

    public override void Activate()
    {
        base.Activate();
        // Old sequences are rewound and killed before rebuilding so no spike is animated twice.
        if (spikeTweens != null)
        {
            foreach (Sequence spikeTween in spikeTweens)
            {
                spikeTween.Pause();

                spikeTween.Rewind();
                spikeTween.Kill();
            }
        }
        Transform[] targetSpikes = new Transform[spikes.Length];
        // Clockwise runs the spikes in reverse array order; otherwise the original array itself is
        // used.
        if (clockwiseMotion)
        {
            for (int i = 0; i < spikes.Length; i++)
            {
                targetSpikes[i] = spikes[spikes.Length - 1 - i];
            }
        }
        else
        {
            targetSpikes = spikes;
        }

        spikeTweens = new Sequence[targetSpikes.Length];
        float spikeAnimationSpeed = 0.7f;
        for (int i = 0; i < targetSpikes.Length; i++)
        {
            targetSpikes[i].localScale = Vector3.zero;
            // Each sequence waits duration/2 - 0.7, grows over 0.7 s, then yoyo plays it backwards
            // (shrink, then wait), so one cycle lasts duration. With duration 3 and 4 spikes: wait
            // 0.8, fully grown at 1.5, shrunk by 2.2, hidden until 3.0, and the spikes start 0,
            // 0.75, 1.5 and 2.25 s apart.
            spikeTweens[i] = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
            spikeTweens[i].AppendInterval(duration / 2f - spikeAnimationSpeed);
            spikeTweens[i].Append(HOTween.To(targetSpikes[i], spikeAnimationSpeed, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInOutBack).AutoKill(false)));
            spikeTweens[i].GoToAndPlay(Time.realtimeSinceStartup + timeOffset + (duration / targetSpikes.Length) * i);
        }
    }

    public override void ApplySettings(TowerObjectInfo objectInfo)
    {
        // The info must be a SpikeRotatorInfo; any other type throws InvalidCastException before
        // any setting is applied.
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

    public override void OnDespawn()
    {
        // Pausing without killing keeps the sequences so the next Activate can rewind and replace
        // them.
        if (spikeTweens != null)
        {
            for (int i = 0; i < spikeTweens.Length; i++)
            {
                spikeTweens[i].Pause();
            }
        }
        base.OnDespawn();
    }
}
