/*
 * On each CameraBounce notification, zooms the field of view to 27 over half a second, then
 * bounces it back over 0.2 seconds; pressing U posts that notification.
 */
using UnityEngine;
using Holoville.HOTween;

public class CameraTeleportScale : MonoBehaviour {
	float originalFieldOfView;
	
	void Awake(){
		// Recorded once, so a bounce started mid-bounce still returns to this value rather than to
		// a partly zoomed one.
		originalFieldOfView = camera.fieldOfView;
		//Add Listeners
		NotificationCenter.AddListener(HandleCameraBounce, NotificationType.CameraBounce);
	}
		
	void OnDestroy(){
		//Remove Listeners
		NotificationCenter.RemoveListener(HandleCameraBounce, NotificationType.CameraBounce);
	}
	
	void HandleCameraBounce(Notification note){
		float time = .5f;
		
		Sequence seq = new Sequence();
		
		seq.Insert(0, HOTween.To(camera, time, new TweenParms().Prop("fieldOfView", 27f).Ease(EaseType.EaseInBack)));
		// Starting at time, this tween begins as the zoom ends, making the whole sequence 0.7
		// seconds long.
		seq.Insert(time, HOTween.To(camera, .2f, new TweenParms().Prop("fieldOfView", originalFieldOfView).Ease(EaseType.EaseOutBounce)));
		seq.Play();
	}
	
		
	void Update () {
		if (Input.GetKeyDown(KeyCode.U)){
			NotificationCenter.Post(NotificationType.CameraBounce);
		}
	}
}
