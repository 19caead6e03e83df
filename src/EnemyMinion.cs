/*
 * An enemy carried by the inherited back-and-forth motion that flips to face each new direction of
 * travel and is destroyed when the player touches it.
 */
using UnityEngine;
using Holoville.HOTween;

public class EnemyMinion : MoveablePlatform {

    public ParticleSystem destructionPS;
    public AudioSource destructionSFX;
    public Transform flippingTransform;
    [HideInInspector]
    public bool wasKilled;

    public override void Activate()
    {
        platformRenderer.gameObject.SetActive(true);
        // The same clock and offset that the base Activate passes to the tween are used to find
        // which half of the 2*duration yoyo cycle the enemy starts in. With duration 2, a value of
        // 5 gives 1.25, a fraction of .25, and a scale of +1; a value of 7 gives .75 and a scale
        // of -1.
        float signal = (Time.realtimeSinceStartup + timeOffset) / (duration * 2);
        float fraction = signal - Mathf.Floor(signal);
        flippingTransform.localScale = new Vector3(fraction >= 0.5f ? -1 : 1, 1, 1);

        base.Activate();
    }

    public override void OnPlayerEnter()
    {
        base.OnPlayerEnter();

        // The enemy stops where it is, plays its effects, is flagged as killed, and its renderer
        // is hidden.
        if (moveTween != null) moveTween.Pause();
        destructionPS.Play();
        destructionSFX.Play();

        wasKilled = true;
        platformRenderer.gameObject.SetActive(false);
    }

    protected override void OnCompleteAnimationStep()
    {
        // Mirrors the enemy over 0.3 s each time the movement reaches an end, so it faces the way
        // it is about to go.
        HOTween.To(flippingTransform, 0.3f, new TweenParms().Prop("localScale", new Vector3(-flippingTransform.localScale.x, 1, 1), false).Ease(EaseType.EaseInOutBack));
    }
}
