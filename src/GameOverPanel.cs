/*
 * Game-over screen that shows the final score and has buttons to restart, quit to the main menu,
 * or share on Facebook or Twitter. Ads are shown while it is open and hidden on close, unless the
 * Premium key exists. Every button handler added in Open is removed in Close.
 */
using UnityEngine;

public class GameOverPanel : UIPanel {
	public tk2dUIItem btnRestart;
	public tk2dUIItem btnQuit;
	public tk2dTextMesh txtContinue;
	public tk2dTextMesh txtScore;
	public tk2dUIItem btnPostFB;
	public tk2dUIItem btnPostTwitter;

	public override void Open ()
	{
		// Only the key's presence marks a premium player; its stored value is never read.
		if (!PlayerPrefs.HasKey("Premium")) {
			NotificationCenter.Post(NotificationType.AdsShow);	
		}
		txtScore.text = "SCORE: " + ScoreController.Instance.Score.ToString();
		txtScore.Commit();
		btnRestart.OnClick += HandleBtnRestartOnClick;
		btnQuit.OnClick += HandleBtnQuitOnClick;
		btnPostFB.OnClick += HandleBtnPostFB;
		btnPostTwitter.OnClick += HandleBtnPostTwitter;
		base.Open ();
	}

	public override void Close ()
	{
		if (!PlayerPrefs.HasKey("Premium")) {
			NotificationCenter.Post(NotificationType.AdsHide);	
		}
		btnRestart.OnClick -= HandleBtnRestartOnClick;
		btnQuit.OnClick -= HandleBtnQuitOnClick;
		btnPostFB.OnClick -= HandleBtnPostFB;
		btnPostTwitter.OnClick -= HandleBtnPostTwitter;
		base.Close ();
	}

	private void HandleBtnPostTwitter()
	{
		Debug.Log("Posting on Twitter");
		// Sharing posts the top score, not the score just shown on this screen.
		TwitterController.Instance.PostScore(ScoreController.Instance.GetTopScore(), (result)=>{
   			HTSequence.Instance.Play(HTSequenceId.LoadingScreen, true);
   		});
	}
            
	private void HandleBtnPostFB()
	{
		Debug.Log("Posting to facebook");
		FacebookController.Instance.PostScoreOnWall(ScoreController.Instance.GetTopScore(), (result)=>{
			FlurryAnalytics.logEvent("Facebook Share", false);
		});
	}

	private void HandleBtnRestartOnClick ()
	{
		uiController.fsm.Fsm.Event("GameStarted");
		FlurryAnalytics.logEvent("Pressed Play", false);
		ScreenTransitionController.Instance.FadeOut();
		// Restart starts the game through the UI state machine and closes this panel directly
		// rather than changing panels.
		Close();
   	}

	private void HandleBtnQuitOnClick ()
	{
		ScreenTransitionController.Instance.FadeOut();
		UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);
	}
}
