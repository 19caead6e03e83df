/*
 * Pause menu that either resumes play or quits to the main menu.
 */
using UnityEngine;

public class PauseMenuPanel : UIPanel {

	public tk2dUIItem btnResume;
	public tk2dUIItem btnQuit;

	public override void Open ()
    {
		base.Open ();
		btnResume.OnClick += HandleBtnResumeClick;
		btnQuit.OnClick += HandleBtnQuitClick;
    }

	public override void Close ()
	{
		base.Close ();
		btnResume.OnClick -= HandleBtnResumeClick;
		btnQuit.OnClick -= HandleBtnQuitClick;
	}

	void HandleBtnResumeClick ()
	{
		UIController.Instance.ChangePanel(HTSequenceId.GamePlayScreen);
		NotificationCenter.Post(NotificationType.GameResume);
	}

	void HandleBtnQuitClick ()
	{
		// The pause panel closes at once. The scene is cleared only inside the fade-in callback,
		// while the screen is covered, and then the screen fades back to the main menu.
		UIController.Instance.ClosePanel(panelId);
		ScreenTransitionController.Instance.FadeIn(()=>{
			NotificationCenter.Post(NotificationType.ClearScene);
 			ScreenTransitionController.Instance.FadeOut();
			UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);
 		});
	}
}
