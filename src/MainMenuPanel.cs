/*
 * Main menu that starts play, opens the score, premium, store and app request screens, and handles
 * Facebook and Game Center sign-in. Open starts connectivity monitoring, sets the Facebook icon
 * animation and refreshes the leaderboard when Facebook is ready. It also attaches button handlers
 * and notification listeners, and signs in to Game Center silently if permission was granted
 * earlier. Close removes what Open added and replays the icon and mail sequences with true. Each
 * Open must be paired with a Close, or every handler would be registered twice.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections.Generic;

public class MainMenuPanel : UIPanel {

	public tk2dUIItem btnPlay;
	public tk2dUIItem btnScore;
	public tk2dUIItem btnRate;
	public tk2dUIItem btnPremium;
	public tk2dUIItem btnFacebook;
	public tk2dUIItem btnGameCenter;
	public tk2dUIItem btnStore;
	public AppRequestPanel appRequestPanel;
	public tk2dTextMesh appRequestCounter;
	public tk2dUIItem btnAppRequestMail;
	public tk2dTextMesh buyLabel;

	protected override void Awake ()
	{
		base.Awake ();
	}

	public override void Open()
    {
		base.Open();
		ConnectivityTester.Instance.StartMonitoring();
		NotificationCenter.AddListener(HandleConnectivityChange, NotificationType.InternetConnectivityChange);
		UpdateFacebookIconStatus();
		if (FacebookController.Instance.IsFacebookReady)
        {
			LeaderboardRenderer.Instance.UpdateLeaderBoard();	
		}
		
		btnPlay.OnClick += HandleClickBtnPlay;
		btnScore.OnClick += HandleClickBtnScore;
		btnRate.OnClick += HandleClickBtnRate;
		btnFacebook.OnClick += HandleClickBtnFacebook;
		btnPremium.OnClick += HandleClickBtnPremium;
		btnGameCenter.OnClick += HandleClickBtnGameCenter;
		btnAppRequestMail.OnClick += HandleClickBtnAppRequest;
		btnStore.OnClick += HandleBtnStoreClick;
		
		// The premium button is hidden once the Premium key exists, whatever its value.
		btnPremium.gameObject.SetActive(!PlayerPrefs.HasKey("Premium"));

		NotificationCenter.AddListener(HandleFacebookLogin, NotificationType.LoggedInToFacebook);
		NotificationCenter.AddListener(HandleReceivedAppRequests, NotificationType.ReceivedAppRequest);

		// The permission key is written after the first successful sign-in from the Game Center
		// button, so later visits authenticate without the player asking.
		if (PlayerPrefs.HasKey(GameSettings.GAMECENTER_PERMISSION)) {
		    Social.localUser.Authenticate ((bool result) => { 
    			if(result)
    				NotificationCenter.Post(NotificationType.LoggedIntoGameCenter);
    		});
		}
    }

	void HandleBtnStoreClick ()
	{
		UIController.Instance.ChangePanel(HTSequenceId.BuyScreen, HTSequenceId.MainMenuScreen);
	}

	void HandleClickBtnAppRequest ()
	{
		UIController.Instance.ChangePanel(HTSequenceId.AppRequestScreen);
	}

	void HandleReceivedAppRequests (Notification note)
	{
		List<FBAppRequest> requests = (List<FBAppRequest>) note.data;
		// An empty list leaves the counter and the mail animation as they are.
		if (requests.Count > 0) {
			appRequestCounter.text = requests.Count.ToString();
			appRequestCounter.Commit();
			HTSequence.Instance.Play(HTSequenceId.MailAnimation);
		}
	}

	private void UpdateFacebookIconStatus()
	{
		// Plays whichever icon animation matches the current Facebook login state.
		if (FB.IsLoggedIn) {

			HTSequence.Instance.Play(HTSequenceId.FacebookLoggedInAnimation);
		} 
		else
		{

			HTSequence.Instance.Play(HTSequenceId.FacebookLoggedOutAnimation);
		}
	}

	public override void Close ()
	{
		ClearMemory();
		NotificationCenter.RemoveListener(HandleConnectivityChange, NotificationType.InternetConnectivityChange);
		NotificationCenter.RemoveListener(HandleReceivedAppRequests, NotificationType.ReceivedAppRequest);
		HTSequence.Instance.Play(HTSequenceId.FacebookLoggedInAnimation, true);
		HTSequence.Instance.Play(HTSequenceId.FacebookLoggedOutAnimation, true);
		HTSequence.Instance.Play(HTSequenceId.MailAnimation, true);
		base.Close ();
		btnPlay.OnClick -= HandleClickBtnPlay;
		btnScore.OnClick -= HandleClickBtnScore;
		btnRate.OnClick -= HandleClickBtnRate;
		btnPremium.OnClick -= HandleClickBtnPremium;
		btnFacebook.OnClick -= HandleClickBtnFacebook;
		btnGameCenter.OnClick -= HandleClickBtnGameCenter;
		btnAppRequestMail.OnClick -= HandleClickBtnAppRequest;
		btnStore.OnClick -= HandleBtnStoreClick;
		NotificationCenter.RemoveListener(HandleFacebookLogin, NotificationType.LoggedInToFacebook);
	}

	void HandleConnectivityChange (Notification note)
	{
		// Losing connectivity (false) switches the icon to logged-out; regaining it changes
		// nothing here.
		if (!(bool)note.data)
        {
			HTSequence.Instance.Play(HTSequenceId.FacebookLoggedInAnimation, true);
			HTSequence.Instance.Play(HTSequenceId.FacebookLoggedOutAnimation);	
		}
	}

	void HandleClickBtnFacebook ()
	{
		Debug.Log("log to facebook");
		// No callback is passed, so any icon update after login depends on the LoggedInToFacebook
		// listener.
		FacebookController.Instance.FBLogin(null);	
	}

	void HandleFacebookLogin (Notification note)
	{
		LeaderboardRenderer.Instance.UpdateLeaderBoard();
		HTSequence.Instance.Play(HTSequenceId.FacebookLoggedInAnimation);
		HTSequence.Instance.Play(HTSequenceId.FacebookLoggedOutAnimation, true);
	}

	void HandleClickBtnPremium ()
	{
		UIController.Instance.ChangePanel(HTSequenceId.PremiumScreen);
	}

	void HandleClickBtnScore ()
	{
		// The score screen opens only after store products have loaded; until then the button does
		// nothing.
		if (StoreSettingsController.Instance.products != null) {
			UIController.Instance.ChangePanel(HTSequenceId.ScoreScreen);
		}
	}

	void HandleClickBtnRate ()
	{
		Debug.Log("Fiksu");
	}

	void HandleClickBtnPlay ()
    {	
		FlurryAnalytics.logEvent("Pressed Play", false);
		ConnectivityTester.Instance.StopMonitoring();
		// Monitoring stops before the fade. Once the screen is covered, the game starts, the fade
		// reverses, and the menu closes and deactivates itself.
		ScreenTransitionController.Instance.FadeIn(()=>{
			uiController.fsm.Fsm.Event("GameStarted");
 			ScreenTransitionController.Instance.FadeOut();
			Close();
    		gameObject.SetActive(false);
 		});
	}

	void HandleClickBtnGameCenter ()
	{
		if(!Social.localUser.authenticated)
        {
		    Social.localUser.Authenticate ((bool result) => {
		        if(result)
                {
					// Stores the permission key; later Opens check only whether it is present.
					PlayerPrefs.SetInt(GameSettings.GAMECENTER_PERMISSION, 0);
					NotificationCenter.Post(NotificationType.LoggedIntoGameCenter);
					GameCenterPlatform.ShowLeaderboardUI(GameSettings.GAMECENTER_LEADERBOARD_ID, TimeScope.AllTime);
		        }
		     });
		} 
		else
		{
		    // When already signed in, the leaderboard opens directly; a failed sign-in above shows
		    // nothing.
		    GameCenterPlatform.ShowLeaderboardUI(GameSettings.GAMECENTER_LEADERBOARD_ID, TimeScope.AllTime);
		}
    }
}
