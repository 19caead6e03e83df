// Facebook, Game Center, Twitter and connectivity, through the host.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class SocialTests
{
    /// <summary>
    /// Returns the local scale of the first HTControl whose object name matches. The tests read
    /// scale one as shown and scale zero as hidden. First throws if no such control exists.
    /// </summary>
    static Vector3 Shown(string animation)
    {
        return GameObject.FindObjectsOfType(typeof(HTControl)).Cast<HTControl>().First(c => c.name == animation).transform.localScale;
    }

    [Fact]
    public void LoginShowsTheFriendsLeaderboard()
    {
        var play = MainMenu();
        Assert.Equal(Vector3.one, Shown("FacebookLoggedOutAnimation"));
        // The friends are queued before the login tap, so the leaderboard fetched after "wait 1"
        // lists them. Rows are expected by descending score, 80 above 50, although the 50 was
        // added first.
        string seen = play.Do("friend Ann 50", "friend Bob 80", "tap btnFacebook", "wait 1", "look");
        Assert.True(FB.IsLoggedIn);
        Assert.Contains("Leaderboard/row1/name: Bob\nUI/Leaderboard/row1/score: 80\nUI/Leaderboard/row2/name: Ann\nUI/Leaderboard/row2/score: 50", seen);
        Assert.Equal(Vector3.one, Shown("FacebookLoggedInAnimation"));
        // Logging in swaps the two animations: the logged-in one goes to scale one and the
        // logged-out one collapses to zero.
        Assert.Equal(Vector3.zero, Shown("FacebookLoggedOutAnimation"));
        NoFault(play.Output);
    }

    [Fact]
    public void ScoresGoToFacebookAndTwitter()
    {
        var play = MainMenu();
        PlayerPrefs.SetInt(GameSettings.SCORE_KEY, 90);
        play.Do("friend Ann 50", "tap btnFacebook", "wait 1", "tap btnGameCenter", "wait 1", "tap btnPlay", "wait 3", "tap btnClose");
        // Posting PlayerDead directly ends the run without playing it out. The following "wait 3"
        // gives the end screens time to appear.
        NotificationCenter.Post(NotificationType.PlayerDead);
        string seen = play.Do("wait 3", "look");
        Assert.Contains("Leaderboard/row1/name: Player\nUI/Leaderboard/row1/score: 90", seen);
        Assert.Contains("GameCenter Report score True", seen);

        seen = play.Do("tap btnClose", "wait 1", "tap btnPostFB", "wait 1", "tap btnPostTwitter", "wait 1");
        Assert.Contains("I climbed 90m.", FB.WallPosts.Last());
        Assert.Contains("Flurry: logEvent Facebook Share", seen);
        Assert.Contains("OpenURL: https://twitter.com/intent/tweet?text=I%20climbed%2090m", seen);
        // After both shares, the loading screen must be back at scale zero.
        Assert.Equal(Vector3.zero, Shown("LoadingScreen"));
        NoFault(play.Output);
    }

    [Fact]
    public void FriendsRequestsAreAnsweredWithCans()
    {
        var play = MainMenu();
        // Two requests queued before login give a mail counter of 2 once the login completes, and
        // the mail animation is shown.
        string seen = play.Do("ask Ann", "ask Bob", "tap btnFacebook", "wait 1", "look");
        Assert.Contains("btnAppRequestMail/appRequestCounter: 2", seen);
        Assert.Equal(Vector3.one, Shown("MailAnimation"));

        play.Do("tap btnAppRequestMail", "wait 1");
        var items = Object.FindObjectsOfType(typeof(AppRequestUiItem)).Cast<AppRequestUiItem>().ToList();
        Assert.Equal(new[] { "Ann", "Bob" }, items.Select(i => i.request.from.name));
        Assert.All(items, i => Assert.NotNull(i.sprite.texture));
        // Once the first six seconds have passed, a further six seconds must log no received app
        // request.
        play.Do("wait 6");
        Assert.DoesNotContain("Received app request", play.Do("wait 6"));

        // A send that fails deletes nothing, and the requests come back.
        seen = play.Do("offline", "tap btnCheckAll", "tap btnSend", "wait 1", "online", "wait 6", "look");
        Assert.DoesNotContain("Deleted All sent requests", seen);
        Assert.Contains("btnAppRequestMail/appRequestCounter: 2", seen);
        play.Do("wait 1.5", "tap btnAppRequestMail", "wait 1");

        // With the connection back, checking all and sending returns to the main menu. The last
        // request carries the data "sends" and is addressed to both senders.
        seen = play.Do("tap btnCheckAll", "tap btnSend", "wait 1", "look");
        Assert.Contains("buttons: btnPlay", seen);
        Assert.Equal("sends", FB.SentRequests.Last().Data);
        Assert.Equal(2, FB.SentRequests.Last().To.Length);
        Assert.Contains("Deleted All sent requests 0", seen);
        Assert.Contains("Received app request 0", play.Do("wait 6"));
        NoFault(play.Output);
    }

    [Fact]
    public void GiftsOpenOnTheMainMenu()
    {
        var play = MainMenu();
        // FIRST_PLAY_KEY is set to 0 before the gifts arrive. While the gift panel is up, btnPlay
        // must not be listed.
        PlayerPrefs.SetInt(GameSettings.FIRST_PLAY_KEY, 0);
        string seen = play.Do("tap btnFacebook", "wait 1", "gift Ann", "gift Bob", "wait 6", "look");
        // Two gifts make a counter of 400, and accepting them leaves CanCount at exactly 400.
        Assert.Contains("FriendGiftPanel/giftCounterTxt: 400", seen);
        Assert.DoesNotContain("btnPlay", seen);

        seen = play.Do("tap btnAccept", "wait 1", "look");
        Assert.Equal(400, FoodCanController.Instance.CanCount);
        Assert.Contains("buttons: btnPlay", seen);
        Assert.Contains("Deleted All sent requests 2", seen);
        Assert.Contains("buttons: btnPause", play.Do("tap btnPlay", "wait 3", "look"));
        // Assert.Single requires the Idle -> GameStart transition to happen once in the whole
        // output, so accepting gifts and then tapping play starts only one run.
        Assert.Single(play.Output.Split('\n'), line => line == "FSM: Idle -> GameStart");
        NoFault(play.Output);
    }

    [Fact]
    public void InviteFriendsFromTheContinueScreen()
    {
        // Run() starts inside a run, so the continue screen is reached by posting PlayerDead
        // rather than by the main menu.
        var play = Run();
        NotificationCenter.Post(NotificationType.PlayerDead);
        play.Do("wait 3", "tap btnFacebookInvite", "wait 1");
        // Closing the first invite dialog without sending must return to the continue panel.
        Assert.Contains("ContinuePanel", play.Do("tap btnClose", "wait 1", "look"));
        // The second invite logs in and sends. Its request data is "requests", unlike the "sends"
        // used when answering with cans.
        string seen = play.Do("tap btnFacebookInvite", "wait 1", "tap btnSendRequest", "wait 1", "look");
        Assert.True(FB.IsLoggedIn);
        Assert.Equal("requests", FB.SentRequests.Last().Data);
        Assert.Contains("ContinuePanel/txtLifeCost", seen);
        NoFault(play.Output);
    }

    [Fact]
    public void GameCenterRemembersThePermission()
    {
        var play = MainMenu();
        string seen = play.Do("tap btnGameCenter", "wait 1");
        Assert.True(PlayerPrefs.HasKey(GameSettings.GAMECENTER_PERMISSION));
        Assert.Contains("GameCenter leaderboard spirefallLeaderboard", seen);

        // A fresh, unauthenticated local user replaces the current one. The saved permission must
        // let a later pass through the store and back authenticate again without tapping Game
        // Center.
        Social.localUser = new UnityEngine.SocialPlatforms.LocalUser();
        play.Do("tap btnStore", "wait 1", "tap btnClose", "wait 1");
        Assert.True(Social.localUser.authenticated);
        NoFault(play.Output);
    }

    [Fact]
    public void OfflineDimsTheButtonsThatNeedTheInternet()
    {
        var play = MainMenu();
        string seen = play.Do("offline", "wait 1.5", "look");
        // Offline, only btnPlay, btnScore and btnRate are listed. The trailing newline makes sure
        // nothing follows btnRate.
        Assert.Contains("buttons: btnPlay, btnScore, btnRate\n", seen);
        // The Facebook button stays in the scene but is dimmed to alpha 0.4, and the logged-out
        // animation stays shown.
        Assert.Equal(0.4f, Find<MainMenuPanel>().btnFacebook.GetComponent<tk2dSprite>().color.a);
        Assert.Equal(Vector3.one, Shown("FacebookLoggedOutAnimation"));
        seen = play.Do("online", "wait 1.5", "look");
        Assert.Contains("buttons: btnPlay, btnScore, btnRate, btnPremium, btnFacebook", seen);
        NoFault(play.Output);
    }
}
