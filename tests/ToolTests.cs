// The tool and prototype scenes through the host, and the library calls that no scene makes.
using System.Collections.Generic;
using System.Linq;
using MonoExtensions;
using UnityEngine;
using Xunit;
using static Play;

public class ToolTests
{
    /// <summary>
    /// Collects the loaded objects of type T. FindObjectsOfType does not return inactive objects.
    /// </summary>
    static T[] All<T>() where T : Object
    {
        return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    /// <summary>
    /// Only bricks with an originalPrefab set are counted as built.
    /// </summary>
    static TowerBrick[] Built()
    {
        return All<TowerBrick>().Where(b => b.originalPrefab != null).ToArray();
    }

    [Fact]
    public void TowerConstructorBuildsRingsFromTheBitmap()
    {
        var play = new Play("ToolsScene");
        // One click builds a single ring of 24 bricks at height 0. Neighbours are 15 degrees
        // apart, since 360 / 24 = 15.
        play.Do("click", "wait 0.1");
        var ring = Built();
        Assert.Equal(24, ring.Length);
        Assert.All(ring, b => Assert.Equal(0, b.transform.position.y));
        Assert.Equal(15, Quaternion.Angle(ring[0].transform.rotation, ring[1].transform.rotation), 1);

        // Two seconds later every brick is at scale one, and its sharedMaterial is the very
        // material object of the prefab.
        play.Do("wait 2");
        var template = ring[0].originalPrefab;
        Assert.All(ring, b => Assert.Equal(Vector3.one, b.transform.localScale));
        Assert.All(ring, b => Assert.Same(template.renderer.material, b.renderer.sharedMaterial));

        // "click 1" gives 16 rings (384 bricks) with the top one at y 150, which matches 10 units
        // per ring from 0 (15 × 10). A second "click 1" reaches 20 rings (480), and a plain click
        // then adds nothing.
        play.Do("click 1", "wait 0.1");
        Assert.Equal(24 * 16, Built().Length);
        Assert.Equal(150, Built().Max(b => b.transform.position.y));
        play.Do("click 1", "wait 0.1");
        Assert.Equal(24 * 20, Built().Length);
        play.Do("click", "wait 0.1");
        Assert.Equal(24 * 20, Built().Length);
        NoFault(play.Output);

        // A constructor given a 20-pixel-wide, all-red bitmap must log the width error and the
        // unsupported colour, followed by a KeyNotFoundException.
        var wrong = SceneKit.Root("Wrong").AddComponent<TowerConstructor>();
        wrong.towerBitMap = SceneKit.Bitmap(20, 1, Color.red);
        wrong.towerBricksPrefabs = new[] { template };
        wrong.gameObject.SetActive(true);
        string seen = play.Do("wait 0.1");
        Assert.Contains("Error: Tower bitmap must have a width of 24 pixels", seen);
        Assert.Contains("Error: towerBitMap contains an unsupported color RGBA(1.000, 0.000, 0.000, 1.000)", seen);
        Assert.Contains("KeyNotFoundException", seen);
    }

    [Fact]
    public void PlayerSphereEngulfsSmallerSpheres()
    {
        var play = new Play("SphereScene");
        var player = All<SphereController>().Single(s => s.isPlayer).gameObject;
        play.Do("collide Player Small", "collide Player Medium", "wait 1.5");
        // After engulfing Small and Medium, the player's scale is 2·√1.25 ≈ 2.236 and its mass
        // π·1.25/10 ≈ 0.393. Both match a squared radius of 1.25.
        Assert.Equal(2 * Mathf.Sqrt(1.25f), player.transform.localScale.x, 2);
        Assert.Equal(Mathf.PI * 1.25f / 10, player.rigidbody2D.mass, 3);
        string seen = play.Do("list SphereController");
        // Small is gone, while Medium keeps its place and its scale of 1.5. Big likewise survives
        // the later collision unchanged at scale 3.
        Assert.DoesNotContain("Small", seen);
        Assert.Contains("Medium (5.0, 0.0, 0.0) scale (1.5, 1.5, 1.5)", seen);

        play.Do("collide Player Big", "wait 1.5");
        Assert.Contains("Big (11.0, 0.0, 0.0) scale (3.0, 3.0, 3.0)", play.Do("list SphereController"));
        NoFault(play.Output);
    }

    [Fact]
    public void DebugHelpersDoTheirJobs()
    {
        var play = new Play("ToolsScene");
        string started = play.Output;
        // AngleDiffTest must report 30 degrees, within one decimal.
        Assert.Equal(30, Object.FindObjectOfType<AngleDiffTest>().angleDiff, 1);
        // Exactly two startup lines must parse as whole numbers other than "480".
        Assert.Equal(2, started.Split('\n').Count(l => long.TryParse(l, out _) && l != "480"));
        Assert.All(Object.FindObjectOfType<VertexColorController>().GetComponent<MeshFilter>().mesh.colors, c => Assert.Equal(Color.red, c));

        var rotator = Object.FindObjectOfType<Rotator>().transform;
        var camera = Object.FindObjectOfType<SimpleCameraRotate>().transform;
        var throb = Object.FindObjectOfType<ScaleThrobbingAnimation>();
        var cubes = Object.FindObjectOfType<Crumbler>().cubesParent;
        var low = cubes.Find("Cube00");
        var high = cubes.Find("Cube20");
        play.Do("wait 0.3");
        Assert.True(low.localPosition.y < 0 && -low.localPosition.y >= 2 - high.localPosition.y);
        // Dragging from x 100 to 500 with the button down turns the rotator to between 45 and 70
        // degrees and the camera past 1 degree. By then the throbbing has moved the scale away
        // from one.
        play.Do("mouse 100 100", "down", "mouse 300 100", "mouse 500 100", "wait 0.2");
        Assert.InRange(rotator.eulerAngles.y, 45, 70);
        Assert.True(camera.eulerAngles.y > 1);
        var pulse = throb.transform.localScale;
        Assert.NotEqual(Vector3.one, pulse);

        // Two seconds after release, the crumbler's cube parent is deactivated.
        play.Do("up", "wait 2");
        Assert.False(cubes.gameObject.activeSelf);
        // With the throb component disabled, the scale must read the same before and after half a
        // second.
        throb.enabled = false;
        pulse = throb.transform.localScale;
        play.Do("wait 0.5");
        Assert.Equal(pulse, throb.transform.localScale);

        // The GUI buttons are pressed in order: authenticate, list the leaderboard, report a
        // score, list again, then the Facebook login. The regex requires a leaderboard line that
        // ends in 200.
        string seen = play.Do("gui Authenticate", "wait 0.1", "gui GameCenter Leaderboard", "gui Report Score", "wait 0.1", "gui GameCenter Leaderboard", "gui Login", "wait 0.1");
        Assert.Contains("GameCenter Login result True", seen);
        Assert.Contains("GameCenter Report score True", seen);
        Assert.Matches(@"GameCenter leaderboard spirefallLeaderboard: (\d+, )*200\n", seen);
        // FacebookTest logs in at start, FBTest's button once more.
        Assert.Equal(2, play.Output.Split("FB: logged in").Length - 1);
        Assert.Contains("FB: logged in", seen);
        NoFault(play.Output);
    }

    [Fact]
    public void LayersAreSetThroughAHierarchy()
    {
        // The grandchild is inactive, and both the extension method and PoolManager's variant must
        // still set its layer.
        var root = new GameObject("Root");
        var child = new GameObject("Child");
        var hidden = new GameObject("Hidden");
        child.transform.parent = root.transform;
        hidden.transform.parent = child.transform;
        hidden.SetActive(false);

        root.SetLayerRecursively(5);
        Assert.Equal(new[] { 5, 5, 5 }, new[] { root.layer, child.layer, hidden.layer });
        new GameObject("Pools").AddComponent<PoolManager>().SetLayerRecursively(root, 7);
        Assert.Equal(new[] { 7, 7, 7 }, new[] { root.layer, child.layer, hidden.layer });
    }

    [Fact]
    public void SnapPointJoinsAPieceToIt()
    {
        // The inner pivot is at z −30 and the right snap point at (6, 2, −30). Parenting after
        // placing keeps world positions, so the piece's left point is 1 above the piece. Snapping
        // puts the piece at (0, 1, 0), with its left point at the snap height 2. It is turned to
        // 360 − 2·atan2(6, 30) ≈ 360 − 22.6 = 337.4 degrees.
        var platform = new GameObject("Platform").AddComponent<GenericPlatform>();
        platform.innerPivot = new GameObject("Inner").transform;
        platform.innerPivot.position = new Vector3(0, 0, -30);
        var point = new GameObject("Right").AddComponent<PlatformSnapPoint>();
        point.platform = platform;
        point.snapPointType = SnapPointType.Right;
        point.transform.position = new Vector3(6, 2, -30);

        var piece = new GameObject("Piece").AddComponent<GenericPlatform>();
        piece.transform.position = new Vector3(0, 50, 0);
        piece.leftSnapPt = new GameObject("Left").AddComponent<PlatformSnapPoint>();
        piece.leftSnapPt.transform.position = new Vector3(-6, 51, -30);
        piece.leftSnapPt.transform.parent = piece.transform;

        point.SnapToPt(piece.transform);
        Assert.Equal(new Vector3(0, 1, 0), piece.transform.position);
        Assert.Equal(point.transform.position.y, piece.leftSnapPt.transform.position.y, 3);
        Assert.Equal(360 - 2 * Mathf.Atan2(6, 30) * Mathf.Rad2Deg, piece.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void GaussianDrawsStayInBoundsAndRound()
    {
        // All 2000 draws must lie in [1, 4], be rounded to one decimal and take more than 20
        // distinct values. At zero-decimal precision their average rounds to 2, so it must lie
        // roughly between 1.5 and 2.5.
        var gaussian = new GaussianGenerator();
        var draws = Enumerable.Range(0, 2000).Select(i => gaussian.NextDouble(2f, 3f, 1f, 4f, 1)).ToList();
        Assert.All(draws, d => Assert.InRange(d, 1f, 4f));
        Assert.All(draws, d => Assert.Equal(d, Mathf.Round(d * 10) / 10));
        Assert.True(draws.Distinct().Count() > 20);
        Assert.Equal(3.14f, gaussian.Round(3.14159f, 2));
        Assert.Equal(2.0, draws.Average(), 0);
    }

    [Fact]
    public void NotificationCenterCountsRemovesAndResets()
    {
        // Listeners are called in the order they were added. Removing the same listener twice
        // leaves one, and after Reset a post reaches none, so heard stays at three entries.
        var heard = new List<string>();
        OnNotificationDelegate first = n => heard.Add("first " + n.data);
        OnNotificationDelegate second = n => heard.Add("second " + n.data);
        NotificationCenter.AddListener(first, NotificationType.CameraBounce);
        NotificationCenter.AddListener(second, NotificationType.CameraBounce);
        Assert.Equal(2, NotificationCenter.GetListenerCount(NotificationType.CameraBounce));

        NotificationCenter.Post(NotificationType.CameraBounce, 1);
        NotificationCenter.RemoveListener(first, NotificationType.CameraBounce);
        NotificationCenter.RemoveListener(first, NotificationType.CameraBounce);
        NotificationCenter.Post(NotificationType.CameraBounce, 2);
        Assert.Equal(new[] { "first 1", "second 1", "second 2" }, heard);
        Assert.Equal(1, NotificationCenter.GetListenerCount(NotificationType.CameraBounce));

        NotificationCenter.Reset();
        Assert.Equal(0, NotificationCenter.GetListenerCount(NotificationType.CameraBounce));
        NotificationCenter.Post(NotificationType.CameraBounce, 3);
        Assert.Equal(3, heard.Count);
    }
}
