// The start and a run, through the host.
using Xunit;

public class StartTests
{
    [Fact]
    public void LogoLoadsTheGameAndItsMainMenu()
    {
        // After one second from the logo scene the menu has not appeared. After three seconds in
        // total, the state machine has moved from Load to Idle and the full menu with its buy
        // label is shown.
        var play = new Play("LogoScene");
        string seen = play.Do("wait 1", "look");
        Assert.DoesNotContain("btnPlay", seen);

        seen = play.Do("wait 2", "look");
        Assert.Contains("FSM: Load -> Idle", seen);
        Assert.Contains("buttons: btnPlay, btnScore, btnRate, btnPremium, btnFacebook, btnGameCenter, btnStore", seen);
        Assert.Contains("MainMenuPanel/buyLabel", seen);
        Play.NoFault(play.Output);
    }

    [Fact]
    public void PlayStartsARunWithTheInGamePanel()
    {
        // Both transitions, Idle -> GameStart -> Play, are checked on the full output. The panel
        // texts come from this look: score, best and cans all start at 0, and the player is at the
        // origin.
        var play = Play.Run();
        string seen = play.Do("look", "list PlayerController");
        Assert.Contains("FSM: Idle -> GameStart", play.Output);
        Assert.Contains("FSM: GameStart -> Play", play.Output);
        Assert.Contains("InGamePanel/txtScore: 0", seen);
        Assert.Contains("InGamePanel/txttopScore: BEST 0", seen);
        Assert.Contains("InGamePanel/txtFoodCanCount: 0", seen);
        Assert.Contains("btnPause, btnLeft, btnRight, btnUp", seen);
        Assert.Contains("Player (0.0, 0.0, 0.0)", seen);
        Play.NoFault(play.Output);
    }
}
