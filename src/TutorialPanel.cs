/*
 * Shows the tutorial only once, on the first ReadyToPlay notification, and keeps game time frozen
 * until the tutorial is closed.
 */
using UnityEngine;

public class TutorialPanel : UIPanel
{
    public tk2dUIItem btnClose;

    protected override void Awake ()
    {
        NotificationCenter.AddListener(HandleReadyToPlay, NotificationType.ReadyToPlay);        
        base.Awake ();
    }

    private void OnDestroy ()
    {
        NotificationCenter.RemoveListener(HandleReadyToPlay, NotificationType.ReadyToPlay);
    }

    private void HandleReadyToPlay (Notification note)
    {
        // The key is written after the first showing, so later games skip the tutorial; timeScale
        // 0 halts time-scaled updates while it is open.
        if (!PlayerPrefs.HasKey(GameSettings.FIRST_PLAY_KEY)) {
            Time.timeScale = 0;
            UIController.Instance.ChangePanel(HTSequenceId.TutorialScreen);
            PlayerPrefs.SetInt(GameSettings.FIRST_PLAY_KEY, 0);
        }
    }

    public override void Open ()
    {
        btnClose.OnClick += HandleClickBtnClose;
        base.Open ();        
    }

    public override void Close ()
    {
        btnClose.OnClick -= HandleClickBtnClose;
        base.Close ();
    }

    private void HandleClickBtnClose ()
    {
        // Restores normal time before returning to gameplay.
        Time.timeScale = 1;
        UIController.Instance.ChangePanel(HTSequenceId.GamePlayScreen);
    }
}
