/*
 * Starts a normal run. It resets tower object data, places and hides the player, prepares level
 * notifications, the camera, the first tower section and culling. It reveals the player once the
 * start platform is ready. Each frame it updates camera and tower, culls tower objects and
 * animates the singularity. Exit removes the listener and calls DisintegrateTower(0).
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("GameController")]
public class GameStartAction : FsmStateAction {

	public override void OnEnter() {
		Debug.Log ("Starting Platform" + PlayerController.instance.StartingPlatform.position);
		TowerBuilder.Instance.ResetTowerObjectInfos();
		PlayerController.instance.playTime = Time.time;
		
		NotificationCenter.AddListener(HandleStartPlatformReady, NotificationType.StartPlatformReady);	
		PlayerController.instance.ToggleVisibility(false);
		PlayerController.instance.SetInitialPlayerPosition();

		LevelNotificationController.Instance.Init();
		PlayerCamera.Instance.ResetCameraPosition();
	    // Uses the player's y set two steps earlier, so SetInitialPlayerPosition must run first; a
	    // player at y 500 starts the tower at 350.
	    TowerController.Instance.CreateInitialTower(PlayerController.instance.transform.position.y - 150);
		// Culling is set up after the first tower exists, and OnUpdate culls every frame from then
		// on.
		TowerBuilder.Instance.InitCulling();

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
		TowerBuilder.Instance.CullTowerObjects();

		TowerController.Instance.AnimateSingularity();
	}
}
