/*
 * Shows the vortex effect: it starts inactive, turns on and plays its particles on
 * SingularityStart. On ClearScene it stops and clears them and turns off again.
 */
using UnityEngine;

public class VortexController : MonoBehaviour {
	public ParticleSystem vortexParticles;

	void Awake() {
		// Listeners are tied to Awake and OnDestroy rather than enable and disable, so they keep
		// working while the object is inactive.
		NotificationCenter.AddListener(HandleSingularityStart, NotificationType.SingularityStart);
		NotificationCenter.AddListener(HandleClearScene, NotificationType.ClearScene);
		gameObject.SetActive(false);
	}
	
	void OnDestroy() {
		NotificationCenter.RemoveListener(HandleSingularityStart, NotificationType.SingularityStart);
		NotificationCenter.RemoveListener(HandleClearScene, NotificationType.ClearScene);
	}

	void HandleSingularityStart(Notification note) {
		gameObject.SetActive(true);
		//particle fx
		vortexParticles.Play();
	}

	void HandleClearScene(Notification note) {
		vortexParticles.Stop();
		// Clear removes particles already emitted, so none linger when the vortex is next shown.
		vortexParticles.Clear();
		gameObject.SetActive(false);
	}
}
