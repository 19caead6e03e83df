/*
 * Game-over panel that offers to trade food cans for an extra life, to buy more cans, or to invite
 * Facebook friends. On Open it reports the top score to Facebook and, if the player is signed in,
 * Game Center. It also shows ads for non-premium players and sets each button's state from the can
 * count and store availability. Two looping scale tweens built once in Awake pulse either the
 * continue button or the buy button after the open animation ends. Close pauses the tweens, hides
 * the ads and unhooks every button.
 */
using UnityEngine;
using Holoville.HOTween;
using Soomla.Store;

public class ContinuePanel : UIPanel {
	public tk2dUIItem btnClose;
	public tk2dUIItem btnContinue;
	public tk2dUIItem btnBuy;
	public tk2dUIItem btnFacebookInvite;
	public tk2dTextMesh txtLifeCost;
	public tk2dTextMesh txtCanFoodCounter;
	Tweener buyTween;
	Tweener continueTween;


	bool canContinue;

	public Transform buyPivot;
	public Transform continuePivot;
	public Color lowCanCountColor;
	public Color highCanCountColor;

	#region implemented abstract members of UIPanel
	protected override void Awake () {
		base.Awake ();

		// Each tween scales its pivot between 1 and 1.1 over 0.6 s in each direction, looping
		// forever. AutoKill(false) keeps the tweens alive so they can be reused on every open.
		float scaleFactor = 1.1f;
		buyTween = HOTween.To(buyPivot, 0.6f, new TweenParms()
		              .Prop("localScale", Vector3.one * scaleFactor, false)
		              .Ease(EaseType.EaseInOutQuad)
		              .AutoKill(false)
		              .Loops(-1, LoopType.Yoyo));

		continueTween = HOTween.To(continuePivot, 0.6f, new TweenParms()
		              .Prop("localScale", Vector3.one * scaleFactor, false)
		              .Ease(EaseType.EaseInOutQuad)
		              .AutoKill(false)
		              .Loops(-1, LoopType.Yoyo));
	}
	public override void Open ()
	{
		FacebookController.Instance.PostGameScore(ScoreController.Instance.GetTopScore(),delegate(bool success) {
			if(success){
				LeaderboardRenderer.Instance.UpdateLeaderBoard();
			}
		});

		if (Social.localUser.authenticated){
             	Social.ReportScore(ScoreController.Instance.GetTopScore(),GameSettings.GAMECENTER_LEADERBOARD_ID, result => { Debug.Log("GameCenter Report score " + result); } );
		}

		// Only the presence of the Premium key matters here. Close checks the same key to hide the
		// ads again.
		if(!PlayerPrefs.HasKey("Premium")){
			NotificationCenter.Post(NotificationType.AdsShow);
		}

		// Rewinding resets the pivots' scale, so a pulse left over from an earlier open does not
		// carry into this one.
		buyTween.Rewind();
		continueTween.Rewind();


		base.Open ();

		btnClose.OnClick += HandleBtnClose;
		
		Dim(btnBuy.gameObject, 1f);
		btnBuy.OnClick += HandleBtnBuy;
		btnFacebookInvite.OnClick += HandleBtnFacebookInvite;
		
		// The buy handler added just above is removed, and the button is dimmed, when there are no
		// products or the device cannot make payments. Removing it again in Close does nothing if
		// it is already gone.
		if(StoreSettingsController.Instance.products == null || !StoreKitBinding.canMakePayments()){
			btnBuy.OnClick -= HandleBtnBuy;
			Dim(btnBuy.gameObject, 0.6f);
		}


		// if we have at least as many cans as a life costs, we can buy a life
		btnContinue.OnClick += HandleBtnContinue;
		// With LifeCost 10, 10 cans is enough but 9 is not.
		canContinue = FoodCanController.Instance.CanCount >= StoreSettingsController.Instance.Settings.LifeCost;

		// The counter colour and the continue button's dimming follow the same test.
		txtCanFoodCounter.color =  canContinue ? highCanCountColor : lowCanCountColor;

		Dim(btnContinue.gameObject, canContinue ? 1f : 0.6f);
		// Disabling the collider blocks taps on the dimmed continue button, even though its
		// handler stays attached.
		btnContinue.collider.enabled = canContinue;
		txtLifeCost.text = StoreSettingsController.Instance.Settings.LifeCost.ToString();
		txtLifeCost.Commit();
		

		txtCanFoodCounter.text = FoodCanController.Instance.CanCount.ToString();
		txtCanFoodCounter.Commit();

	

		
		

	}

	protected override void OnOpenComplete ()
	{
		base.OnOpenComplete ();
		
		// Exactly one tween plays: the continue button pulses when a life is affordable, and the
		// buy button pulses otherwise.
		if(canContinue){
			continueTween.Play();
		}else{
			buyTween.Play();
		}

	}

	public override void Close ()
	{
		if(!PlayerPrefs.HasKey("Premium")){
		NotificationCenter.Post(NotificationType.AdsHide);
		}

		buyTween.Pause();
		continueTween.Pause();
		base.Close ();
		btnClose.OnClick -= HandleBtnClose;
		btnContinue.OnClick -= HandleBtnContinue;
		btnBuy.OnClick -= HandleBtnBuy;
		btnFacebookInvite.OnClick -= HandleBtnFacebookInvite;

	}

	#endregion

	void HandleBtnFacebookInvite ()
	{
		UIController.Instance.ChangePanel(HTSequenceId.FriendsRequestScreen);
	}

	#region Event callBack

	void HandleBtnClose(){
		// The panel does not change itself here; whatever listens for GameStopped decides what
		// happens next.
		PlayMakerFSM.BroadcastEvent ("GameStopped");
	}
	void HandleBtnBuy ()
	{
			// The second argument names this screen, so the buy panel's close button can come back
			// here.
			UIController.Instance.ChangePanel(HTSequenceId.BuyScreen, HTSequenceId.ContinueScreen);
	}

	void HandleBtnContinue()
	{
		FlurryAnalytics.logEvent("Continue Playing", false);
		LifeController.Instance.Lives++;
		// Deducts the life cost from the cans. For example, 25 cans at cost 10 leave 15, which the
		// counter below shows at once.
		FoodCanController.Instance.CanCount -= StoreSettingsController.Instance.Settings.LifeCost;
		txtCanFoodCounter.text = FoodCanController.Instance.CanCount.ToString();
		txtCanFoodCounter.Commit();
		PlayMakerFSM.BroadcastEvent ("AddedLife");
	}


	#endregion





		
}
