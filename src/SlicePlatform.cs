/*
 * Spins a platform pivot through full turns, with the duration, offset and direction set in the
 * level editor. Activate rebuilds the endless rotation tween, and OnDespawn pauses it so a pooled
 * instance stops turning.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class SlicePlatform : MoveablePlatform
{
		
    public override void EditorGUIOptions()
    {
        GUILayout.BeginVertical();
        reverseMotion = GUILayout.Toggle(reverseMotion, "clockwisemotion");

        GUILayout.BeginHorizontal();
        GUILayout.Label("Duration");
        string result = GUILayout.TextField(duration.ToString("0.0######"));
        // Text that does not parse leaves the previous duration unchanged.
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

    public override void OnDespawn()
    {
        if (moveTween != null)
        {
            moveTween.Pause();
        }
        base.OnDespawn();
    }

    public override void Activate()
    {
        base.Activate();
        // The old tween is rewound and killed first so the pivot restarts from its rest angle and
        // is never driven by two tweens.
        if (moveTween != null)
        {
            moveTween.Pause();
            moveTween.Rewind();
            moveTween.Kill();
        }
        // A relative linear turn of 360 degrees per loop, positive when reverseMotion is set; a
        // duration of 4 gives one full turn every 4 seconds.
        float targetAngle = 360 * (reverseMotion ? 1 : -1);
        moveTween = HOTween.To(horizontalPivot, duration, new TweenParms().Prop("localRotation", new Vector3(0, targetAngle, 0), true)
            .Ease(EaseType.Linear).AutoKill(false).Loops(-1));

        moveTween.GoToAndPlay(Time.realtimeSinceStartup + timeOffset);
    }
}
