/*
 * Posts PlayerDead when a collider whose direct parent is the player's transform enters this
 * trigger.
 */
using UnityEngine;

public class HitPointController : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if(other.transform.parent != null) {
			if(other.transform.parent == PlayerController.instance.transform) {
				NotificationCenter.Post(NotificationType.PlayerDead);
			}
		}
	}
}
