/*
 * On entry, edit mode hides the UI and broadcasts EditorGameStarted. Otherwise a fresh run is set
 * up: new random level, lives and level notifications reset, player hidden and score zeroed.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("GameController")]
public class IdleStateAction : CustomStateAction {

	//set initial settings
	public override void OnEnter() {
		
		if(LevelEditor.Instance.isEditMode) {
			UIController.Instance.gameObject.SetActive(false);
			PlayMakerFSM.BroadcastEvent("EditorGameStarted");
		} else {
			TowerBuilder.Instance.GenerateRandomLevel();
			LifeController.Instance.Reset();
			PlayerController.instance.ToggleVisibility(false);

			LevelNotificationController.Instance.Reset();

			ScoreController.Instance.Score = 0;
		}
	}
}
