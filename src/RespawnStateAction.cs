/*
 * Restarts after a death: closes the gameplay panel, waits half a second, then fades in. Under the
 * fade it clears the scene, broadcasts GameStarted and fades back out.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;

[ActionCategory("GameController")]
public class RespawnStateAction : FsmStateAction {

	public override void OnEnter() {
		// Hosted on UIController, so GameLostStateAction's StopAllCoroutines there would also
		// cancel it.
		UIController.Instance.StartCoroutine(RespawnCoroutine());
	}

	IEnumerator RespawnCoroutine() {
		UIController.Instance.ClosePanel(HTSequenceId.GamePlayScreen);
		yield return new WaitForSeconds(0.5f);
		ScreenTransitionController.Instance.FadeIn(delegate {
			NotificationCenter.Post(NotificationType.ClearScene);	
			PlayMakerFSM.BroadcastEvent("GameStarted");
			ScreenTransitionController.Instance.FadeOut();
		});
	}

}
