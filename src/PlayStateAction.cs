/*
 * Main play state: entry listens for GamePause and turns it into a GamePaused broadcast. Update
 * advances the tower, singularity and culling. LateUpdate moves the player before the camera, so
 * the camera uses this frame's player position.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("GameController")]
public class PlayStateAction : FsmStateAction {
	protected TowerController tower;

	public override void OnEnter() {
		NotificationCenter.AddListener(HandleGamePause, NotificationType.GamePause);
		
		// Cached on entry; OnUpdate depends on OnEnter having set it.
		tower = TowerController.Instance;
	}

	public override void OnExit() {
		NotificationCenter.RemoveListener(HandleGamePause, NotificationType.GamePause);
	}

	void HandleGamePause(Notification note) {
		PlayMakerFSM.BroadcastEvent("GamePaused");
	}

	public override void OnUpdate() {
		tower.UpdateTower();
		tower.AnimateSingularity();
		TowerBuilder.Instance.CullTowerObjects();
	}

	public override void OnLateUpdate() {
		base.OnLateUpdate ();
		PlayerController.instance.UpdateControls();
		PlayerCamera.Instance.UpdateCamera();
	}
}
