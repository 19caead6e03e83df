// Death, continue, game over, pause, the tutorial and the score screen, through the host.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Each test starts a fresh Play, sets prefs and sometimes the level, then drives taps and waits.
/// It checks the FSM transitions printed to the output and the "look" listing.
/// </summary>
public class FlowTests
{
    // A run that dies on a flame thrower after a checkpoint, with these cans saved from before.
    static Play Death(int cans)
    {
        // The Play constructor deletes all prefs, so the can count and FIRST_PLAY_KEY are set
        // after MainMenu; FIRST_PLAY_KEY 0 keeps the tutorial from opening.
        var play = MainMenu();
        PlayerPrefs.SetInt(GameSettings.CAN_COUNT_PLAYERPREFS_KEY, cans);
        PlayerPrefs.SetInt(GameSettings.FIRST_PLAY_KEY, 0);
        // The level is a platform at 0, a checkpoint at 12 and a flame thrower at 24. The first
        // jump of 12 lands on the checkpoint and the second reaches the flame thrower; the last
        // wait lets the death settle.
        TowerBuilder.Instance.towerObjectInfos = new List<TowerObjectInfo> { Platform(0), Piece<StationaryPlatformInfo>("CheckpointPlatform", 12), Piece("FlameThrower", 24) };
        play.Do("tap btnPlay", "wait 3", "tap btnUp", "wait 1", "tap btnUp", "wait 1", "wait 2");
        return play;
    }

    [Fact]
    public void DeathOffersAContinueThatRestartsAtTheCheckpoint()
    {
        var play = Death(10);
        string seen = play.Do("look");
        Assert.Contains("FSM: Play -> AddLife", play.Output);
        Assert.DoesNotContain("InGamePanel", seen);
        // The continue costs 10 cans. With 10 saved, the counter is green and the continue pivot's
        // scale differs from one.
        Assert.Contains("ContinuePanel/txtLifeCost: 10", seen);
        Assert.Contains("ContinuePanel/txtCanFoodCounter: 10", seen);
        Assert.Equal(Color.green, Find<ContinuePanel>().txtCanFoodCounter.color);
        Assert.NotEqual(Vector3.one, Find<ContinuePanel>().continuePivot.localScale);
        // The score is read before continuing, so it can be compared after the respawn.
        int score = ScoreController.Instance.Score;

        seen = play.Do("tap btnContinue", "wait 3", "look");
        Assert.Contains("FSM: AddLife -> Respawn", play.Output);
        Assert.Contains("FSM: Respawn -> GameStart", play.Output);
        Assert.Contains("FSM: GameStart -> Play", play.Output);
        // Continuing takes the 10 cans, leaving 0, and puts the player back at the checkpoint
        // height of 12.
        Assert.Contains("txtFoodCanCount: 0", seen);
        Assert.DoesNotContain("txtAd", seen);
        Assert.Equal(12, Player.position.y, 1);
        Assert.Equal(score, ScoreController.Instance.Score);
        NoFault(play.Output);
    }

    [Fact]
    public void TooFewCansDimContinueAndPulseBuy()
    {
        // With 9 cans, one short of the cost, the counter is red.
        var play = Death(9);
        var panel = Find<ContinuePanel>();
        string seen = play.Do("look");
        Assert.Equal(Color.red, panel.txtCanFoodCounter.color);
        // The text is cut at "buttons:" so that only tappable buttons are checked. The continue
        // sprite is dimmed to alpha 0.6 and a tap on it is refused.
        Assert.DoesNotContain("btnContinue", seen.Substring(seen.IndexOf("buttons:")));
        Assert.Equal(0.6f, panel.btnContinue.GetComponent<tk2dSprite>().color.a);
        Assert.Contains("No button btnContinue", play.Do("tap btnContinue"));
        // The scaling moves from the continue pivot to the buy pivot.
        Assert.Equal(Vector3.one, panel.continuePivot.localScale);
        Assert.NotEqual(Vector3.one, panel.buyPivot.localScale);
    }

    [Fact]
    public void GameOverShowsTheScoreThenRestartsOrQuits()
    {
        // With 0 cans, btnClose leads through GameLost to Idle, and the flame thrower is gone.
        var play = Death(0);
        int score = ScoreController.Instance.Score;
        string seen = play.Do("tap btnClose", "wait 1", "look");
        Assert.Contains("FSM: AddLife -> GameLost", play.Output);
        Assert.Contains("FSM: GameLost -> Idle", play.Output);
        Assert.Contains("GameOverPanel/txtScore: SCORE: " + score, seen);
        Assert.Empty(Object.FindObjectsOfType(typeof(FlameThrower)));

        seen = play.Do("tap btnRestart", "wait 3", "look");
        Assert.Contains("FSM: Idle -> GameStart", play.Output);
        Assert.Contains("InGamePanel/txtScore", seen);
        // More than 100 infos means the three-piece test level has been replaced by a generated
        // one.
        Assert.True(TowerBuilder.Instance.towerObjectInfos.Count > 100);

        // A new Death run is needed because the restart replaced the level.
        play = Death(0);
        seen = play.Do("tap btnClose", "wait 1", "tap btnQuit", "wait 1", "look");
        Assert.Contains("buttons: btnPlay", seen);
        NoFault(play.Output);
    }

    [Fact]
    public void PauseStopsTimeAndResumesOrQuits()
    {
        var play = Run();
        // A jump starts before the pause. A timescale of 0 and an unchanged height over the next
        // second show that the jump is frozen mid-air.
        play.Do("tap btnUp", "wait 0.1", "tap btnPause", "wait 1");
        Assert.Equal(0, Time.timeScale);
        float height = Player.position.y;
        string seen = play.Do("wait 1", "look");
        Assert.Equal(height, Player.position.y);
        Assert.Contains("buttons: btnResume, btnQuit", seen);

        play.Do("tap btnResume", "wait 1");
        Assert.Equal(1, Time.timeScale);
        // After resuming, the jump finishes on the platform at 12.
        Assert.Equal(12, Player.position.y, 1);
        Assert.Contains("FSM: Paused -> Play", play.Output);

        seen = play.Do("tap btnPause", "wait 1", "tap btnQuit", "wait 2", "look");
        Assert.Contains("FSM: Paused -> Idle", play.Output);
        Assert.Contains("buttons: btnPlay", seen);
        // Quitting removes the platforms, and the next play starts from score 0.
        Assert.Empty(Object.FindObjectsOfType(typeof(StationaryPlatform)));
        play.Do("tap btnPlay", "wait 3");
        Assert.Contains("InGamePanel/txtScore: 0", play.Do("look"));
        NoFault(play.Output);
    }

    [Fact]
    public void TutorialOpensOnTheFirstPlayOnly()
    {
        // FIRST_PLAY_KEY is unset here, so the first play opens the tutorial, which stops time
        // until btnClose is tapped.
        var play = MainMenu();
        string seen = play.Do("tap btnPlay", "wait 3", "look");
        Assert.Contains("buttons: btnClose", seen);
        Assert.Equal(0, Time.timeScale);
        seen = play.Do("tap btnClose", "wait 1", "look");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("InGamePanel/txtScore", seen);

        // On a second play the tutorial stays shut and btnPause is reachable.
        seen = play.Do("tap btnPause", "wait 1", "tap btnQuit", "wait 2", "tap btnPlay", "wait 3", "look");
        Assert.Contains("buttons: btnPause", seen);
        NoFault(play.Output);
    }

    [Fact]
    public void ScoreScreenShowsTheBestScore()
    {
        // The best score comes from SCORE_KEY. A tap 1 s after loading is expected not to open the
        // score panel; one after a further second does.
        var play = new Play("LoadingScene");
        PlayerPrefs.SetInt(GameSettings.SCORE_KEY, 321);
        Assert.DoesNotContain("ScorePanel", play.Do("tap btnScore", "wait 1", "look"));
        string seen = play.Do("wait 1", "tap btnScore", "wait 1", "look");
        Assert.Contains("ScorePanel/txtScore: 321", seen);
        Assert.Contains("buttons: btnPlay", play.Do("tap btnClose", "wait 1", "look"));
    }

    [Fact]
    public void AdsShowOnlyWithoutPremium()
    {
        var play = Death(0);
        // Without premium, the ad banner shows on the continue panel and on the game-over panel,
        // and is gone after quitting to the menu.
        Assert.Contains("UI/Ads/AdBanner/txtAd: AD", play.Do("look"));
        string seen = play.Do("tap btnClose", "wait 1", "look");
        Assert.Contains("GameOverPanel", seen);
        Assert.Contains("txtAd: AD", seen);
        Assert.DoesNotContain("txtAd", play.Do("tap btnQuit", "wait 1", "look"));

        play = MainMenu();
        // Purchases are approved before premium is bought. FIRST_PLAY_KEY is set again because
        // this new Play cleared the prefs. Posting PlayerDead directly brings up the continue
        // panel, now without an ad.
        StoreKitBinding.ApprovePurchasesForTest(true);
        PlayerPrefs.SetInt(GameSettings.FIRST_PLAY_KEY, 0);
        play.Do("tap btnPremium", "wait 1", "tap btnBuy", "wait 2", "tap btnPlay", "wait 3");
        NotificationCenter.Post(NotificationType.PlayerDead);
        seen = play.Do("wait 3", "look");
        Assert.Contains("ContinuePanel", seen);
        Assert.DoesNotContain("txtAd", seen);
    }
}
