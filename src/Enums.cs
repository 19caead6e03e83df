/*
 * Declares shared enumerations for tween sequence ids, notification kinds, tower and platform
 * states, and purchase options. None of them holds logic, and each member's integer value follows
 * its declaration order from zero.
 */
using UnityEngine;


#region HotTweenIds

/// <summary>
/// None is declared last, so its value is 23, one past the final real sequence id.
/// </summary>
public enum HTSequenceId {
	MainMenuScreen,
	GameOverScreen,
	PauseMenuScreen,
	GamePlayScreen,
	GamePlayUIElements,
	ThemeMenuScreen,
	GameLoadingScreen,
	LeaderBoardAnimation,
	NewHighScoreScreen,
	PremiumScreen,
	LoadingScreen,
	ScoreScreen,
	ContinueScreen,
	BuyScreen,
	PurchasingScreen,
	FacebookLoggedInAnimation,
	FacebookLoggedOutAnimation,
	LevelReachedPopup,
	TutorialScreen,
	FriendsRequestScreen,
	AppRequestScreen,
	MailAnimation,
	FriendGiftScreen,
	None
}

#endregion

#region Notifications

/// <summary>
/// Inserting a member anywhere but the end shifts the numeric value of every later member.
/// </summary>
public enum NotificationType
{
	GamePause,
	GameResume,
	ClearScene,
	
	TowerObjectActive,
	StartPlatformReady,
	
	PlayerJump,
	PlayerDead,
	SingularityStart,
	
	SaveCheckpoint,
	ClearCheckpoint,
	LoadSyncPoint,
	LoadingComplete,
	
	CameraBounce,
	
	ScoreUpdated,
	NewHighScore,
	FoodCanCountUpdated,
	
	AdsShow,
	AdsHide,
	
	ReadyToPlay,
	
	LoggedInToFacebook,
	InternetConnectivityChange,
	LoggedIntoGameCenter,

	ReceivedAppRequest,
	ReceivedAppSends 
}

#endregion

#region GODS Related Enums

public enum PlatformThumperState
{
	Idle,
	Primed,
	Fallen
}

public enum PlatformDirection
{
	Horizontal,
	Vertical
}

public enum SnapPointType
{
	Left,
	Right
}

public enum TowerBrickType
{
	Normal,
	Platform
};

#endregion

#region IAP Related Enums

public enum PurchaseScreenType
{
	Purchasing,
	Restoring
}

/// <summary>
/// The five ids, purchaseBundle1 to purchaseBundle5, take the values zero to four.
/// </summary>
public enum PurchaseBundleID { purchaseBundle1, purchaseBundle2, purchaseBundle3, 
					purchaseBundle4, purchaseBundle5 };

public enum SKUs { tier1, tier2, tier3, tier4, tier5, spirefall_premium };

#endregion
