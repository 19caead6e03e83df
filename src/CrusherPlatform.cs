/*
 * Drives a crusher head that slides along its local Y axis between 0 and 25 units in an endless
 * back-and-forth loop, with an optional wait before each move and a phase set by a time offset.
 * Settings arrive through ApplySettings from a CrusherPlatformInfo, leave through GetPlatformInfo,
 * and can be edited in the on-screen GUI, whose Refresh button calls Activate. Activate builds the
 * motion from the field values it reads at that moment, so it must run again after any setting
 * changes. CrusherPlatformInfo carries the same four settings plus the shared placement data and
 * copies them one field at a time in Clone.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class CrusherPlatform : GenericPlatform
{
    /// <summary>
    /// Distance the head travels along local Y; "open" means the head rests at this height.
    /// </summary>
    private const float Y_EXTENT = 25.0f;

    private bool startOpen;
    protected Sequence moveTween;
    public Transform headTransform;
    private float delay;
    private float timeOffset;
    private float duration = 2.0f;
    private float parsedDuration;
    private float parsedDelay;
    private float parsedTimeOffset;

    public override void EditorGUIOptions()
    {
        base.EditorGUIOptions();

        GUILayout.BeginVertical();

        startOpen = GUILayout.Toggle(startOpen, "Is open on start");

        GUILayout.BeginHorizontal();
        GUILayout.Label("Duration");
        // The field is refilled from the current value on each GUI pass, and text that does not
        // parse as a float leaves the value as it was.
        string inputString = GUILayout.TextField(duration.ToString("0.0######"));
        if (float.TryParse(inputString, out parsedDuration))
        {
            duration = parsedDuration;
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Delay");
        inputString = GUILayout.TextField(delay.ToString("0.0######"));
        if (float.TryParse(inputString, out parsedDelay))
        {
            delay = parsedDelay;
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("TimeOffset");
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

    public override void OnDespawn()
    {
        // The sequence is only paused here; the next Activate kills it and builds a new one.
        if (moveTween != null) moveTween.Pause();

        base.OnDespawn();
    }

    public override void Activate()
    {
        base.Activate();

        // A sequence left by an earlier Activate is stopped and killed so that two sequences never
        // drive the head at the same time.
        if (moveTween != null)
        {
            moveTween.Pause();
            moveTween.Rewind();
            moveTween.Kill();
        }

        // The head starts at the end opposite its target: open starts at 25 and moves to 0, while
        // closed starts at 0 and moves to 25.
        headTransform.localPosition = new Vector3(0, startOpen ? Y_EXTENT : 0, 0);

        // Loops(-1) repeats without end, and Yoyo plays the wait-then-move forward and then in
        // reverse. So with delay 1 and duration 2, the head waits 1 s, moves 2 s, moves back 2 s,
        // then waits 1 s. AutoKill(false) keeps the finished sequence alive so it can later be
        // paused, rewound and killed.
        moveTween = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo).AutoKill(false));
        moveTween.AppendInterval(delay);
        moveTween.Append(HOTween.To(headTransform, duration, new TweenParms().Prop("localPosition", new Vector3(0, startOpen ? 0 : Y_EXTENT, 0), false).Ease(EaseType.EaseInOutBack)));
        // The start position is the real time since startup plus the offset, so crushers with
        // equal settings share one phase whenever they were activated; an offset of 1 puts one a
        // second ahead of one with offset 0.
        moveTween.GoToAndPlay(Time.realtimeSinceStartup + timeOffset);
    }

    public override void ApplySettings(TowerObjectInfo objectInfo)
    {
        Debug.Log(objectInfo.GetType().ToString());
        // The cast throws if the info is of another type, before any base or local settings are
        // applied.
        CrusherPlatformInfo info = (CrusherPlatformInfo)objectInfo;

        base.ApplySettings(objectInfo);

        duration = info.duration;
        timeOffset = info.timeOffset;
        delay = info.delay;
        startOpen = info.startOpen;
    }

    public override TowerObjectInfo GetPlatformInfo()
    {
        CrusherPlatformInfo info = new CrusherPlatformInfo();
        info.prefabName = name;
        info.rotation = transform.rotation;
        info.position = transform.position;
        info.timeOffset = timeOffset;
        info.duration = duration;
        info.delay = delay;
        info.startOpen = startOpen;
        info.instanceID = instanceID;

        return info;
    }
}

[Serializable]
public class CrusherPlatformInfo : TowerObjectInfo
{
    public float delay;
    public float timeOffset;
    public float duration;
    public bool startOpen;

    public override object Clone()
    {
        CrusherPlatformInfo clone = new CrusherPlatformInfo
        {
            prefabName = prefabName,
            rotation = rotation,
            position = position,
            instanceID = instanceID,
            duration = duration,
            timeOffset = timeOffset,
            delay = delay,
            startOpen = startOpen
        };

        return clone;
    }
}
