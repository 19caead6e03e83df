/*
 * Makes a platform pop in from zero scale with a bouncing tween. It plays once, when the tower's
 * yOffset rises above the platform and the player faces within 60 degrees of it. When the player
 * leaves the detector from level or above, the same tween runs backwards with a quad ease and
 * hides the renderer once it has rewound.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class PlatformController : MonoBehaviour {
	bool hasAnimated;
	public Transform platform;
	Vector3 originalLocalPos;

	Tweener tweener;

	public CollisionDetector playerDetector;

	// Use this for initialization
	void Start () {
		Vector3 originalScale = platform.localScale;
		// The scale is read before zeroing, so the tween knows the size to grow back to.
		platform.localScale = Vector3.zero;

		playerDetector.TriggerExit += HandleTriggerExit;
		
		// Each platform waits a random 0 to 0.5 seconds so neighbours don't pop together.
		// AutoKill(false) keeps the tweener alive so it can later be played backwards.
		tweener = HOTween.To(platform, 0.5f, 
		                     new TweenParms()
		                     .Prop("localScale", originalScale)
		                     .Ease(EaseType.EaseOutBounce)
		                     .Delay(Random.Range(0, 0.5f))
		                     .AutoKill(false)
		                     );
		tweener.Pause();

	}

	void Update () {
		// hasAnimated makes the pop-in happen only once per platform.
		if(TowerController.Instance.yOffset > transform.position.y && GetAngleDiff() < 60 && !hasAnimated) {
			hasAnimated = true;
			tweener.PlayForward();
		}
	}

	float GetAngleDiff() {
		return Quaternion.Angle(PlayerController.instance.transform.rotation, transform.rotation);
	}

	void HandleTriggerExit(Collider other) {
		// Exits below the platform's height are ignored, so the platform shrinks only once the
		// player is at or above it.
		if(PlayerController.instance.transform.position.y >= transform.position.y) {
			tweener.timeScale = 1;
			tweener.easeType = EaseType.EaseOutQuad;
			tweener.PlayBackwards();
			tweener.ApplyCallback(CallbackType.OnRewinded, delegate {
				platform.renderer.enabled = false;
			});
		}
	}
}
