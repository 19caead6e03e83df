/*
 * On entry clears the scene, shows the game-over panel and broadcasts GameStopped to every state
 * machine. While the state is active the singularity keeps animating. On exit, every coroutine
 * hosted on UIController is stopped.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;

[ActionCategory("GameController")]
public class GameLostStateAction : FsmStateAction {

	public override void OnEnter() {
		NotificationCenter.Post(NotificationType.ClearScene);
		UIController.Instance.ChangePanel(HTSequenceId.GameOverScreen);
		PlayMakerFSM.BroadcastEvent("GameStopped");
	}

	public override void OnUpdate() {
		TowerController.Instance.AnimateSingularity();
	}

	public override void OnExit() {
		base.OnExit ();
		// This also stops coroutines other actions host there, such as those of AddLifeAction and
		// RespawnStateAction.
		UIController.Instance.StopAllCoroutines();
	}

	/// <summary>
	/// Does the same three steps as OnEnter, but only after closing the gameplay panel, a
	/// one-second wait and a fade-in.
	/// </summary>
	IEnumerator ShowGameOverScreen() {
		UIController.Instance.ClosePanel(HTSequenceId.GamePlayScreen);
		yield return new WaitForSeconds(1);
		ScreenTransitionController.Instance.FadeIn(delegate {
			NotificationCenter.Post(NotificationType.ClearScene);
			UIController.Instance.ChangePanel(HTSequenceId.GameOverScreen);
			PlayMakerFSM.BroadcastEvent("GameStopped");
		});
	}

}
