/*
 * Builds an endless scale pulse in Awake. After delay the object grows to scaleExtent times its
 * size over 0.6 s, then springs back over another 0.6 s. It plays while enabled and is paused, not
 * reset, when disabled.
 */
using UnityEngine;
using Holoville.HOTween;

public class ScaleThrobbingAnimation : MonoBehaviour {
	public float delay;
	public float scaleExtent = 1.1f;
	
	public Sequence sequence;
	Vector3 originalScale;
	void Awake() {
		originalScale = transform.localScale;
		sequence = new Sequence(new SequenceParms().AutoKill(false).Loops(-1));
		// With scale 1 and scaleExtent 1.1 the peak is 1.1; delay is read here, so it must be set
		// before Awake.
		sequence.Insert(delay, HOTween.To(transform, 0.6f, new TweenParms().Prop("localScale", originalScale * scaleExtent).Ease(EaseType.EaseInOutQuad))); 
		sequence.Insert(delay + 0.6f, HOTween.To(transform, 0.6f, new TweenParms().Prop("localScale", originalScale).Ease(EaseType.EaseOutElastic))); 
	}

	void OnEnable() {
		sequence.Play();
	}

	void OnDisable() {
		sequence.Pause();
	}
}
