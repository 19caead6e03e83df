// A run, its pieces and the singularity, through the host.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Each test starts a run from the main menu or from a Level built of given pieces. It then checks
/// positions, score, spawned pieces and the FSM output after taps and waits.
/// </summary>
public class RunTests
{
    [Fact]
    public void ClimbTurnsJumpsLandsAndScores()
    {
        var play = MainMenu();
        PlayerPrefs.SetInt(GameSettings.FIRST_PLAY_KEY, 0);
        // A best score of 20 is stored before play, so the best display starts at 20.
        PlayerPrefs.SetInt(GameSettings.SCORE_KEY, 20);
        play.Do("tap btnPlay", "wait 3");
        Assert.Contains("txttopScore: BEST 20", play.Do("look"));
        // Pieces spawn up to 150 above the player: the one at 168 waits for the climb.
        Assert.DoesNotContain("168.0", play.Do("list RotatingPlatform"));
        // The highest slab is recorded so that later checks can show rings were added above it.
        float ringTop = Object.FindObjectsOfType(typeof(TowerSlab)).Max(s => ((TowerSlab)s).transform.position.y);

        // Two frames' turn keeps the player over the starting platform.
        play.Do("press btnRight", "release btnRight");
        // The short press turns the player to a yaw between 354 and 358. The wait shows the turn
        // stops on release, and an equal left press returns to within 1 degree of identity.
        float turned = Player.eulerAngles.y;
        Assert.InRange(turned, 354, 358);
        play.Do("wait 0.5");
        Assert.Equal(turned, Player.eulerAngles.y);
        play.Do("press btnLeft", "release btnLeft");
        Assert.True(Quaternion.Angle(Quaternion.identity, Player.rotation) < 1);

        // Each jump rises 12, so the player lands at 12, 24 and 36.
        for (int i = 1; i <= 3; i++)
        {
            play.Do("tap btnUp", "wait 1");
            Assert.Equal(12 * i, Player.position.y, 1);
        }
        string seen = play.Do("look", "list RotatingPlatform");
        int score = ScoreController.Instance.Score;
        // At height 36 the score is between 36 and 54, and the best now follows it. The piece at
        // 168 is within 150 of the player (168 − 36 = 132), so it is listed.
        Assert.InRange(score, 36, 54);
        Assert.Contains("txtScore: " + score, seen);
        Assert.Contains("txttopScore: BEST " + score, seen);
        Assert.Contains("(0.0, 168.0, 0.0)", seen);
        Assert.True(Object.FindObjectsOfType(typeof(TowerSlab)).Max(s => ((TowerSlab)s).transform.position.y) > ringTop);

        // Turned away from the platforms, a jump lands on none of them.
        play.Do("press btnRight", "wait 0.5", "release btnRight", "tap btnUp", "wait 1");
        // Landing on nothing, the player falls below 0.
        Assert.True(Player.position.y < 0);
        NoFault(play.Output);
    }

    [Fact]
    public void PickupsAreCollectedOnce()
    {
        // The coin is at 12 and the gold coin at 24; Level sorts the pieces by height.
        var play = Level(Platform(0), Platform(12), Piece("Coin", 12), Platform(24), Piece("CoinGold", 24));
        var coin = At<Coin>(12);
        play.Do("tap btnUp", "wait 1");
        Assert.Contains("txtFoodCanCount: 1", play.Do("look"));
        // The first coin raises the pitch to 1.01, starts its particles and marks its info
        // consumed.
        Assert.Equal(1.01f, coin.audioSource.pitch, 3);
        Assert.True(coin.pSystem.isPlaying && coin.towerObjectInfo.wasConsumed);
        int score = ScoreController.Instance.Score;

        play.Do("tap btnUp", "wait 1");
        // The second jump adds 22 to the score (12 + 10), while the can count stays 1.
        Assert.Equal(score + 12 + 10, ScoreController.Instance.Score);
        play.Do("wait 1");
        Assert.Equal(1, FoodCanController.Instance.CanCount);
        Assert.Equal(Vector3.zero, coin.innerPivot.localScale);
        // Despawning the coin drops exactly one ReadyToPlay listener.
        int listening = NotificationCenter.GetListenerCount(NotificationType.ReadyToPlay);
        PoolManager.Instance.Despawn(coin);
        Assert.Equal(listening - 1, NotificationCenter.GetListenerCount(NotificationType.ReadyToPlay));
        NoFault(play.Output);
    }

    [Fact]
    public void PlatformsActOnThePlayer()
    {
        // The crumbling platform at 108 is listed before the checkpoint at 96; Level orders them
        // by height.
        var play = Level(Piece<StationaryPlatformInfo>("CheckpointPlatform", 0), Piece("PlatformBounce", 12),
            Piece<MoveablePlatformInfo>("EvilBot", 84), Piece("CrumblingPlatform", 108),
            Piece<StationaryPlatformInfo>("CheckpointPlatform", 96));
        var start = At<CheckpointPlatform>(0);
        var bot = At<EvilBot>(84);
        var crumbling = At<CrumblingPlatform>(108);
        Assert.False(start.enterPS.isPlaying);

        // The bounce on the piece at 12 throws the player above 60 within 0.7 s.
        play.Do("tap btnUp", "wait 0.7");
        Assert.True(Player.position.y > 60);
        play.Do("wait 2");
        // The bot is killed and the crumbling platform disappears. The player lands on the
        // checkpoint at 96, which becomes the starting platform and plays its enter particles.
        Assert.True(bot.wasKilled);
        Assert.False(crumbling.platformRenderer.enabled);
        Assert.Equal(96, Player.position.y, 1);
        Assert.True(At<CheckpointPlatform>(96).enterPS.isPlaying);
        Assert.Equal(96, PlayerController.instance.StartingPlatform.position.y);
        Assert.Contains("__******Coin", play.Do("list CoinGold"));
        NoFault(play.Output);
    }

    [Fact]
    public void MovingPiecesMoveAndHazardsKill()
    {
        // The slow platform has duration 2 and distance 10. Its clone at 70 has a time offset of
        // 1, so the two start in different poses.
        var slow = Piece<MoveablePlatformInfo>("MoveablePlatform", 60, 90);
        slow.duration = 2;
        slow.distance = 10;
        var late = (MoveablePlatformInfo)slow.Clone();
        late.position.y = 70;
        late.timeOffset = 1;
        var rotating = Piece<MoveablePlatformInfo>("RotatingPlatform", 30, 180);
        var slice = Piece<MoveablePlatformInfo>("SlicePlatform", 80, 180);
        var ball = Piece<SpikeRotatorInfo>("SwingingBall", 90, 180);
        var crusher = Piece<CrusherPlatformInfo>("CrusherPlatform", 100, 180);
        var spikes = Piece<SpikeRotatorInfo>("SpikeRotator", 110, 180);
        var wall = Piece<WallSpikeInfo>("WallSpikes", 120, 180);
        rotating.duration = slice.duration = ball.duration = spikes.duration = 3;
        crusher.duration = 2;
        wall.duration = 0.5f;
        var play = Level(Platform(0), Piece<PlatformThumperInfo>("PlatformThumper", 12), Piece("FlameThrower", 24, 15),
            slow, late, rotating, slice, ball, crusher, spikes, wall, Piece("Dragon", 130, 180), Piece("JumperPlatform", 140, 0));
        var thumper = At<PlatformThumper>(12);
        var flame = At<FlameThrower>(24);
        var first = At<MoveablePlatform>(60);
        var second = At<MoveablePlatform>(70);
        Assert.Equal(PlatformThumperState.Fallen, thumper.state);
        Assert.True(flame.fire_PS.isPlaying && At<JumperPlatform>(140).thrust_PS.isPlaying);

        // The first seven transforms must each move. For the SpikeRotator's spikes, added at the
        // end, one moving is enough.
        var poses = new Transform[]
        {
            At<RotatingPlatform>(30).platformRenderer.transform, At<SlicePlatform>(80).horizontalPivot,
            At<SwingingBall>(90).swingingPivot, At<CrusherPlatform>(100).headTransform, At<WallSpikes>(120).spike,
            At<Dragon>(130).horizontalPivot, first.horizontalPivot
        }.Concat(At<SpikeRotator>(110).spikes).ToArray();
        var before = poses.Select(t => t.localRotation.eulerAngles + t.localPosition + t.localScale).ToArray();
        Assert.NotEqual(first.horizontalPivot.localRotation, second.horizontalPivot.localRotation);
        // Sampled every 0.1 s, as a yoyo can pass back through the starting pose at a single instant.
        var moved = new bool[poses.Length];
        // Three samples at 0.1 s steps, each compared with the pose at the start.
        for (int step = 0; step < 3; step++)
        {
            play.Do("wait 0.1");
            for (int i = 0; i < poses.Length; i++)
                moved[i] |= (poses[i].localRotation.eulerAngles + poses[i].localPosition + poses[i].localScale - before[i]).magnitude > 0.01f;
        }
        Assert.All(moved.Take(7), Assert.True);
        Assert.Contains(true, moved.Skip(7));
        // The thumper starts Fallen, with its pivot height near 0.
        Assert.Equal(0, thumper.horizontalPivot.localPosition.y, 1);

        // The thumper has come down on the way up to the flame thrower.
        play.Do("tap btnUp", "wait 1", "press btnLeft", "wait 0.03", "release btnLeft", "tap btnUp", "wait 1");
        Assert.Contains("FSM: Play -> AddLife", play.Output);
        // Death on the flame thrower is expected to leave 0 lives.
        Assert.Equal(0, LifeController.Instance.lives);
        NoFault(play.Output);
    }

    [Fact]
    public void SingularityRisesAndKills()
    {
        var play = Run();
        Assert.Contains("Singularity/Vortex", play.Do("list VortexController"));
        var pivot = TowerController.Instance.disintegrationPivot;
        int slabs = Object.FindObjectsOfType(typeof(TowerSlab)).Length;
        var coin = At<Coin>(12);
        play.Do("tap btnUp", "wait 1", "tap btnUp", "wait 1", "tap btnUp", "wait 1");
        // After three jumps the disintegration pivot has risen above −150.
        Assert.True(pivot.position.y > -150);

        // After 45 s, slabs below 30 under the pivot are gone, the coin at 12 is despawned, and
        // the player has died.
        play.Do("wait 45");
        Assert.True(Object.FindObjectsOfType(typeof(TowerSlab)).Length < slabs);
        Assert.True(Object.FindObjectsOfType(typeof(TowerSlab)).All(s => ((TowerSlab)s).transform.position.y > pivot.position.y - 30));
        Assert.False(coin.gameObject.activeInHierarchy || coin.HasSpawned);
        Assert.Contains("FSM: Play -> AddLife", play.Output);
        NoFault(play.Output);
    }

    [Fact]
    public void AroundTheRun()
    {
        var play = Level(Platform(0), Piece("PlatformBounce", 12), Platform(84), Platform(96), Platform(108));
        string seen = play.Do("look");
        // Markers and floor counters show before any jump. The first counter found is more opaque
        // than the last.
        Assert.Contains("HeightMarker(Clone)/text: 10m", seen);
        Assert.Contains("FloorCounter(Clone)/Number/text: 300", seen);
        var counters = Object.FindObjectsOfType(typeof(FloorCounter)).Cast<FloorCounter>().ToList();
        Assert.True(counters.First().alpha > counters.Last().alpha);
        var particle = Object.FindObjectOfType<ForegroundParticle>();
        // A foreground particle rises over 0.2 s.
        float rise = particle.transform.position.y;
        play.Do("wait 0.2");
        Assert.True(particle.transform.position.y > rise);

        // The bounce, then two jumps of 12, end at 108. By then the display shows level 2, a 60m
        // marker, no 0m marker and a counter of 299.
        play.Do("tap btnUp", "wait 3", "tap btnUp", "wait 1", "tap btnUp", "wait 1");
        seen = play.Do("look");
        Assert.Equal(108, Player.position.y, 1);
        Assert.Contains("txtLevel: LEVEL 2", seen);
        Assert.Contains("HeightMarker(Clone)/text: 60m", seen);
        Assert.DoesNotContain("HeightMarker(Clone)/text: 0m", seen);
        Assert.Contains("text: 299", seen);

        var camera = Camera.main;
        // Key U narrows the field of view below 60, and it returns to 60 within another second.
        play.Do("key U", "wait 0.3");
        Assert.True(camera.fieldOfView < 60);
        play.Do("wait 1");
        Assert.Equal(60, camera.fieldOfView, 1);
        // Key H shows a TowerText 5 below the player.
        Assert.Contains("TowerText", play.Do("key H", "list TowerText"));
        Assert.Equal(Player.position.y - 5, Object.FindObjectOfType<TowerText>().transform.position.y, 1);

        // Posting PlayerDead moves the camera away from its local origin.
        NotificationCenter.Post(NotificationType.PlayerDead);
        play.Do("wait 0.2");
        Assert.NotEqual(Vector3.zero, camera.transform.localPosition);
        NoFault(play.Output);
    }
}
