/*
 * Editor play state: entry calls DisintegrateTower(2). Each frame the tower updates, then player
 * controls while the controller is enabled, then the camera.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("GameController")]
public class EditorPlayStateAction : FsmStateAction {

	public override void OnEnter() {
	 	TowerController.Instance.DisintegrateTower(2);
	}
	
	public override void OnExit() {
	}
	
	public override void OnUpdate() {
		TowerController.Instance.UpdateTower();

		// Skipping this while the component is disabled freezes player input but keeps tower and
		// camera running.
		if(PlayerController.instance.enabled) {
			PlayerController.instance.UpdateControls();

		}

		PlayerCamera.Instance.UpdateCamera();

	}

}
