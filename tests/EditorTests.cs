// The level editor, through the host's EditorScene.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Each test starts EditorScene through the host and checks the editor's state machine, the pieces
/// in the scene and the printed output. The helpers below read the live scene, so they only give
/// results once a scene has started.
/// </summary>
public class EditorTests
{
    /// <summary>
    /// Waits 4 s, past the 2.5 s by which EditModeEntersThePlayerWithoutTheUI sees the start-up
    /// transitions, so each caller begins with the editor settled.
    /// </summary>
    static Play Editor()
    {
        var play = new Play("EditorScene");
        play.Do("wait 4");
        return play;
    }

    /// <summary>
    /// Read again on every access, so an assertion sees the state left by the last Do call.
    /// </summary>
    static FSMState State
    {
        get { return LevelEditor.Instance.fsmController.currentState; }
    }

    // The pointer on a part of a piece, as the user sees it.
    static string PointAt(Component part)
    {
        // Only the x and y screen coordinates go into the command; depth is dropped. E.g. a part
        // projected to (320.5, 812, 14) gives "mouse 320.5 812".
        var point = Camera.main.WorldToScreenPoint(part.transform.position);
        return "mouse " + point.x + " " + point.y;
    }

    static T[] All<T>() where T : Object
    {
        // FindObjectsOfType returns Object[], so the Cast is needed to get a T[]. The array holds
        // only what exists at the moment of the call.
        return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    [Fact]
    public void EditModeEntersThePlayerWithoutTheUI()
    {
        var play = new Play("EditorScene");
        // The 2.5 s wait comes before "look", so the listing shows the scene after the start-up
        // transitions asserted next.
        string seen = play.Do("wait 2.5", "look");
        Assert.Contains("FSM: Idle -> EditorGameStart", play.Output);
        Assert.Contains("FSM: EditorGameStart -> EditorPlay", play.Output);
        Assert.DoesNotContain("btnPlay", seen);
        Assert.Contains("gui: StationaryPlatform, CheckpointPlatform", seen);
        Assert.IsType<EditorIdleState>(State);
        Assert.True(At<StationaryPlatform>(0).isStartingPlatform);
        Assert.NotEmpty(All<TowerSlab>());
        // The vortex is absent at 2.5 s and present 3 s later, so these two checks must run in
        // this order.
        Assert.DoesNotContain("Vortex", play.Do("list VortexController"));
        Assert.Contains("Singularity/Vortex", play.Do("wait 3", "list VortexController"));
        Assert.Equal(0, Player.position.y, 1);
        NoFault(play.Output);
    }

    [Fact]
    public void ConstructPlacesPiecesOnTheGrid()
    {
        var play = Editor();
        // The pointer is set before the palette entry is chosen. The asserts expect the held piece
        // at height 10 for screen y 700 and at 15 for y 800, with x staying 0.
        play.Do("mouse 320 700", "gui MoveablePlatform", "wait 0.1");
        Assert.IsType<EditorConstructState>(State);
        var held = All<MoveablePlatform>().Single();
        Assert.Equal(10, held.transform.position.y);
        // The collider stays off while the piece is held and comes on with the placing click.
        Assert.False(held.platformRenderer.collider.enabled);
        play.Do("mouse 300 800");
        Assert.Equal(15, held.transform.position.y);
        Assert.Equal(0, held.transform.position.x);

        play.Do("click", "wait 0.1");
        Assert.True(held.platformRenderer.collider.enabled);
        // After the placing click there are two MoveablePlatforms. The "click 1" that follows
        // leaves one and returns the editor to Idle.
        Assert.Equal(2, All<MoveablePlatform>().Length);
        play.Do("click 1", "wait 0.1");
        Assert.Single(All<MoveablePlatform>());
        Assert.IsType<EditorIdleState>(State);

        // A Coin clicked at screen point (5, 5) is expected to leave no Coin and keep the editor
        // Idle.
        play.Do("gui Coin", "mouse 5 5", "click", "wait 0.1");
        Assert.Empty(All<Coin>());
        Assert.IsType<EditorIdleState>(State);
        NoFault(play.Output);
    }

    [Fact]
    public void SelectDragAndDelete()
    {
        var play = Editor();
        var start = At<StationaryPlatform>(0);
        // The same place-then-"click 1" pattern as in ConstructPlacesPiecesOnTheGrid leaves
        // exactly one CrumblingPlatform.
        play.Do("mouse 320 950", "gui CrumblingPlatform", "click", "click 1", "wait 1");
        var crumbling = All<CrumblingPlatform>().Single();
        float height = crumbling.transform.position.y;

        play.Do(PointAt(crumbling.platformRenderer), "click");
        // Selection is seen through the material name: it starts with "Selection" while selected
        // and again with "Platform" afterwards.
        Assert.StartsWith("Selection", crumbling.platformRenderer.sharedMaterial.name);
        var grab = Camera.main.WorldToScreenPoint(crumbling.platformRenderer.transform.position);
        // "down", a 10-pixel sideways move and a move up to y 1100 all come before "up". Mid-drag
        // the test expects EditState, the collider off, and a new height above the old one that is
        // a multiple of 5.
        play.Do("down", "mouse " + (grab.x + 10) + " " + grab.y, "mouse 320 1100");
        Assert.IsType<EditorEditState>(State);
        Assert.False(crumbling.platformRenderer.collider.enabled);
        Assert.True(crumbling.transform.position.y > height && crumbling.transform.position.y % 5 == 0);
        play.Do("up", "wait 0.1");
        Assert.IsType<EditorIdleState>(State);
        Assert.True(crumbling.platformRenderer.collider.enabled);

        // This click moves the selection to the starting platform and clears it from the crumbling
        // one.
        play.Do("aim Platform", "click");
        Assert.StartsWith("Platform", crumbling.platformRenderer.sharedMaterial.name);
        Assert.StartsWith("Selection", start.platformRenderer.sharedMaterial.name);
        Assert.Same(start, LevelEditor.Instance.GetComponent<EditorIdleState>().selectedObject);
        // The selected piece was the only StationaryPlatform, so after Delete none remain.
        play.Do("key Delete", "wait 0.1");
        Assert.Empty(All<StationaryPlatform>());
        NoFault(play.Output);
    }

    [Fact]
    public void CopyAndPasteKeepTheSettings()
    {
        var play = Editor();
        play.Do("mouse 320 800", "gui CrusherPlatform", "click", "click 1", "wait 1");
        var crusher = All<CrusherPlatform>().Single();
        // Duration is set to 4.5 before copying. The paste is then expected to leave a second
        // crusher held in ConstructState, carrying the same duration.
        play.Do(PointAt(crusher.platformRenderer), "click", "type Duration 4.5", "key C", "key V", "wait 0.1");
        Assert.IsType<EditorConstructState>(State);
        // Single also checks that exactly one copy exists besides the original.
        var copy = All<CrusherPlatform>().Single(b => b != crusher);
        Assert.Equal(4.5f, ((CrusherPlatformInfo)copy.GetPlatformInfo()).duration);
        Assert.Same(copy, ((EditorConstructState)State).currentPlatform);
        NoFault(play.Output);
    }

    [Fact]
    public void SettingsAreEditedInTheDebugView()
    {
        var play = Editor();
        play.Do("mouse 320 800", "gui MoveablePlatform", "click", "click 1", "wait 1");
        var moving = All<MoveablePlatform>().Single();
        string seen = play.Do(PointAt(moving.platformRenderer), "click", "look");
        // The text is cut from "gui:" so that only the settings list is matched. The defaults are
        // distance 0, duration 2.0 and time offset 0.0.
        Assert.Contains("Distance: 0, Horizontal, Vertical, Duration: 2.0, Time Offset: 0.0, Refresh", seen.Substring(seen.IndexOf("gui:")));

        // The asserts below expect duration 3.5, distance 20 and a vertical direction. The time
        // offset stays 0 because "abc" is not a number.
        play.Do("type Duration 3.5", "type Distance 20", "type Time Offset abc", "gui Vertical", "gui Refresh");
        var info = (MoveablePlatformInfo)moving.GetPlatformInfo();
        Assert.Equal(3.5f, info.duration);
        Assert.Equal(20f, info.distance);
        Assert.Equal(0f, info.timeOffset);
        Assert.Equal(PlatformDirection.Vertical, info.platformDirection);
        // With direction Vertical, the pivot's local y changes over 0.5 s while its rotation stays
        // identity.
        var height = moving.horizontalPivot.localPosition.y;
        play.Do("wait 0.5");
        Assert.NotEqual(height, moving.horizontalPivot.localPosition.y);
        Assert.Equal(Quaternion.identity, moving.horizontalPivot.localRotation);

        play.Do("mouse 320 1400", "gui StationaryPlatform", "click", "click 1", "wait 1");
        // The second platform is told apart from the starting one at 0 by its height above 0.
        var second = All<StationaryPlatform>().Single(p => p.transform.position.y > 0);
        // Ticking Starting Platform on the second platform takes the flag away from the one at 0.
        play.Do(PointAt(second.platformRenderer), "click", "gui Starting Platform", "wait 0.1");
        Assert.True(second.isStartingPlatform);
        Assert.False(At<StationaryPlatform>(0).isStartingPlatform);
        NoFault(play.Output);
    }
}
