/*
 * Animates a dragon whose body segments rock about their local X axis in staggered endless loops
 * while a pivot spins the whole body one full turn around Y every duration seconds. Activate stops
 * and replaces both the spin and every segment tween. GetAngleDiff measures the player's angle
 * against the spinning pivot.
 */
using UnityEngine;
using Holoville.HOTween;

public class Dragon : GenericPlatform 
{
    private Tweener moveTween;

    public Transform horizontalPivot;
    public float timeOffset;
    public float duration = 3f;
    private float parsedDuration;
    private float parsedTimeOffset;
    public Transform[] bodyTransforms;
    public Tweener[] bodyTweens;

    public override void Activate()
    {
        base.Activate();

        if (moveTween != null)
        {
            moveTween.Pause();
            moveTween.Rewind();
            moveTween.Kill();
        }

        // Body tweens are paused, rewound and killed, then replaced by new ones in the array.
        if (bodyTweens != null)
        {
            foreach (var bodyTween in bodyTweens)
            {
                bodyTween.Pause();
                bodyTween.Rewind();
                bodyTween.Kill();
            }
        }

        // bodyTransforms must be assigned; each activation allocates a fresh tween array the same
        // length.
        bodyTweens = new Tweener[bodyTransforms.Length];
        float counter = 0;
        for (int i = 0; i != bodyTransforms.Length; ++i)
        {
            // Each segment starts at -20 degrees, and the relative +40 below carries it to +20
            // over 0.7 s and back.
            bodyTransforms[i].localRotation = Quaternion.Euler(-20, 0, 0);
            bodyTweens[i] = HOTween.To(bodyTransforms[i], 0.7f, new TweenParms().Prop("localRotation", new Vector3(40, 0, 0), true).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad).AutoKill(false));
            // The counter staggers the phases so a wave runs along the body: segment 0 starts at 0
            // s, segment 1 at 0.2 s, and segment 2 at 0.4 s.
            bodyTweens[i].GoToAndPlay(Time.realtimeSinceStartup + counter);
            counter += 0.2f;
        }

        // Incremental looping adds another 360 degrees each cycle, so the spin never snaps back.
        // With duration 3, one turn takes 3 s at constant speed.
        moveTween = HOTween.To(horizontalPivot, duration, new TweenParms().Prop("localRotation", new Vector3(0, 360, 0), true).Loops(-1, LoopType.Incremental).Ease(EaseType.Linear).AutoKill(false));
        moveTween.GoToAndPlay(Time.realtimeSinceStartup + timeOffset);
    }

    protected override float GetAngleDiff()
    {
        // Returns the angle in degrees between the player's world rotation and the pivot's world
        // rotation.
        return Quaternion.Angle(PlayerController.instance.transform.rotation, horizontalPivot.rotation);
    }
}
