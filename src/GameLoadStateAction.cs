/*
 * Loads a level as a chain of callbacks: level data, then pool population, then render
 * preparation, then tower init. Each step starts only inside the previous step's callback. At the
 * end it posts LoadingComplete, opens the starting panel and fires LevelReady so the state machine
 * moves on.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("GameController")]
public class GameLoadStateAction : FsmStateAction {

    /// <summary>
    /// Starts at 1 and grows by one per LoadSyncPoint; nothing here resets it when the state is
    /// entered again.
    /// </summary>
    public int counter = 1;

	public override void OnEnter() {
        PlayerController.instance.ToggleVisibility(false);
        NotificationCenter.AddListener(HandleLoadingSyncPoint, NotificationType.LoadSyncPoint);
		TowerBuilder.Instance.LoadLevel(() => {
			TowerBuilder.Instance.PopulatePool(() => {
                PoolManager.Instance.RenderPrepareAllObjects(200, () => {
                    TowerController.Instance.Init();
                    // Unregistered only once the whole chain has finished, just before
                    // LoadingComplete goes out.
                    NotificationCenter.RemoveListener(HandleLoadingSyncPoint, NotificationType.LoadSyncPoint);
                    NotificationCenter.Post(NotificationType.LoadingComplete);
                    UIController.Instance.OpenStartingPanel();
                    Fsm.Event("LevelReady");
                });
			});
		});
	}

    void HandleLoadingSyncPoint(Notification note) {
        counter++;
    }
}
