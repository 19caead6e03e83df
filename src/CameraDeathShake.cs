/*
 * Builds a paused shake tween on this transform's local position in Awake, then replays it from
 * the start on each PlayerDead notification.
 */
using Holoville.HOTween;
using UnityEngine;

public class CameraDeathShake : MonoBehaviour {
	
	private Tweener shakeTween;

	public float duration = 3.0f;
	public float shakeAmplitude = 0.1f;
	public float shakePeriod = 0.12f;
	public float scale = 1.0f;

	void Awake(){
		// AutoKill(false) keeps the finished tween alive, so it can be rewound and played again on
		// a later death.
		shakeTween = HOTween.Shake(transform, duration, 
		                           new TweenParms().Prop("localPosition", (Vector3.one) * scale, true).AutoKill(false), 
		                           shakeAmplitude, 
		                           shakePeriod);
		
		shakeTween.Pause();

		//Add listeners
		NotificationCenter.AddListener(HandlePlayerDeath, NotificationType.PlayerDead);	
	}

	void OnDestroy(){
		//Remove listeners
		NotificationCenter.RemoveListener(HandlePlayerDeath, NotificationType.PlayerDead);
	}

	void HandlePlayerDeath(Notification note){
		shakeTween.Rewind();
		shakeTween.Play();
	}
}
