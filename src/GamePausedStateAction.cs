/*
 * Freezes game time while the state is active and turns the GameResume and ClearScene
 * notifications into GameResumed and GameStopped broadcasts. Exit unregisters both listeners and
 * restores normal time.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("GameController")]
public class GamePausedStateAction : FsmStateAction {

	public override void OnEnter() {
		Time.timeScale = 0;

		NotificationCenter.AddListener(HandleGameResume, NotificationType.GameResume);
		NotificationCenter.AddListener(HandleClearScene, NotificationType.ClearScene);

	}

	public override void OnExit() {
		NotificationCenter.RemoveListener(HandleGameResume, NotificationType.GameResume);
		NotificationCenter.RemoveListener(HandleClearScene, NotificationType.ClearScene);
		// Set back to 1 whatever the scale was before the pause.
		Time.timeScale = 1;

	}

	/// <summary>
	/// Broadcasting to all state machines lets the main one leave the paused state, whose OnExit
	/// then restores time.
	/// </summary>
	void HandleGameResume(Notification note) {
		PlayMakerFSM.BroadcastEvent("GameResumed");
	}

	void HandleClearScene(Notification note) {
		PlayMakerFSM.BroadcastEvent("GameStopped");
	}
}
