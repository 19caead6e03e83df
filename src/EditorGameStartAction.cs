/*
 * Starts a run in the level editor. It records the start time, hides and places the player, resets
 * the camera and builds the first tower section. It reveals the player once the start platform
 * reports ready, and updates camera and tower every frame. Exit undoes the listener and calls
 * DisintegrateTower(0).
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("GameController")]
public class EditorGameStartAction : FsmStateAction {

	public override void OnEnter() {
		PlayerController.instance.playTime = Time.time;
		
		// Paired with the RemoveListener in OnExit, so the handler does not outlive this state.
		NotificationCenter.AddListener(HandleStartPlatformReady, NotificationType.StartPlatformReady);	
		PlayerController.instance.ToggleVisibility(false);
		PlayerController.instance.SetInitialPlayerPosition();

		PlayerCamera.Instance.ResetCameraPosition();
	    // Reads the player's y after SetInitialPlayerPosition moved it: a player at y 500 starts
	    // the tower at 350.
	    TowerController.Instance.CreateInitialTower(PlayerController.instance.transform.position.y - 150);

	}

	//clean-up
	public override void OnExit() {
		NotificationCenter.RemoveListener(HandleStartPlatformReady, NotificationType.StartPlatformReady);	
		TowerController.Instance.DisintegrateTower(0);
	}

	void HandleStartPlatformReady(Notification note) {
		PlayerController.instance.AnimatePlayerEntrance();
	}

	public override void OnUpdate() {
		PlayerCamera.Instance.UpdateCamera();


		TowerController.Instance.UpdateTower();
	}
}
