// The game's own parts as the program joins them: levels, modules, pools and the editor's state machine.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Logs each enter with its dataObject and each exit, so a test can check the order of state calls
/// and the data they carry.
/// </summary>
public class RecordingState : FSMState
{
    public List<string> log = new List<string>();

    public override void OnEnter()
    {
        // Concatenating a null dataObject yields an empty string, giving "enter " for a state
        // entered without data.
        log.Add("enter " + dataObject);
    }

    public override void OnExit()
    {
        log.Add("exit");
    }
}

/// <summary>
/// A second state type, so the FSM holds two distinct components.
/// </summary>
public class OtherState : RecordingState
{
}

public class GameCodeTests
{
    /// <summary>
    /// Keys a piece by prefab name, rounded height and yaw, so pieces compare across separate
    /// copies despite float noise. E.g. a Coin at y 109.6 with yaw 30.2 gives "Coin110/30". A yaw
    /// of 359.7 rounds to 360, and the modulo folds it to 0.
    /// </summary>
    static string Key(TowerObjectInfo info)
    {
        return info.prefabName + Mathf.RoundToInt(info.position.y) + "/" + Mathf.RoundToInt(info.rotation.eulerAngles.y) % 360;
    }

    [Fact]
    public void GeneratedLevelChainsTheLoadedModules()
    {
        var play = Play.MainMenu();
        var builder = TowerBuilder.Instance;
        Assert.Equal(6, builder.modules.Count);
        // None of the six modules keeps its end piece among its own pieces.
        Assert.All(builder.modules, m => Assert.DoesNotContain(m.endModuleInfo, m.towerObjectInfos));

        var placed = new HashSet<string>(builder.towerObjectInfos.Select(Key));
        var starts = builder.towerObjectInfos.OfType<StationaryPlatformInfo>().Where(i => i.startModule).ToList();
        // The level contains one flagged start per generated module.
        Assert.Equal(GameSettings.LEVEL_GENERATION_SIZE, starts.Count);
        Assert.Equal(Vector3.zero, PlayerController.instance.StartingPlatform.position);
        // For each of the first 30 starts, finds a module whose re-placed pieces all match keys in
        // the level. That module's end must equal the next start in position and, within half a
        // degree, in rotation. This needs at least 31 starts.
        for (int k = 0; k < 30; k++)
        {
            // Some module's pieces stand at this start, and that module ends where the next begins.
            var spawns = builder.modules.Select(m => new ModuleSpawnInfo(m, starts[k].position, starts[k].rotation));
            var module = spawns.First(s => s.GetModuleTowerObjectInfos().All(i => placed.Contains(Key(i))));
            Assert.Equal(module.EndPosition, starts[k + 1].position);
            Assert.True(Quaternion.Angle(module.EndRotation, starts[k + 1].rotation) < 0.5f);
        }
        // The mean difficulty rises a step every module or two, so the hazards come within 500 m.
        Assert.Contains(builder.towerObjectInfos, i => i.prefabName == "FlameThrower" && i.position.y < 500);
        Play.NoFault(play.Output);
    }

    [Fact]
    public void ModuleIsNormalizedToItsStartAndReOriented()
    {
        // The start is at height 100 with yaw 90 and the end at 130 with yaw 135, with a coin in
        // between.
        var start = new StationaryPlatformInfo { prefabName = "StationaryPlatform", position = new Vector3(0, 100, 0), rotation = Quaternion.Euler(0, 90, 0), startModule = true };
        var piece = new TowerObjectInfo { prefabName = "Coin", position = new Vector3(0, 110, 0), rotation = Quaternion.Euler(0, 120, 0) };
        var end = new StationaryPlatformInfo { prefabName = "StationaryPlatform", position = new Vector3(0, 130, 0), rotation = Quaternion.Euler(0, 135, 0), endModule = true };
        var module = new PlatformGroupModuleInfo { towerObjectInfos = new List<TowerObjectInfo> { piece, start, end } };

        // Normalising drops the end piece and moves everything relative to the start. The coin
        // goes from 110 to 10 and its yaw from 120 to 120 − 90 = 30; the start goes to the origin.
        module.NormalizeTowerObjectInfos();

        Assert.Same(start, module.startModuleInfo);
        Assert.Equal(new List<TowerObjectInfo> { piece, start }, module.towerObjectInfos);
        Assert.Equal(new Vector3(0, 10, 0), piece.position);
        Assert.Equal(30, piece.rotation.eulerAngles.y, 2);
        Assert.Equal(Vector3.zero, start.position);
        // From 50 the next position is 80, adding the 30 span from start to end.
        Assert.Equal(new Vector3(0, 80, 0), module.GetNextPosition(new Vector3(0, 50, 0)));

        StationaryPlatformInfo placedStart;
        // Placed at height 50 with yaw 10, the coin lands at 60 with yaw 30 + 10 = 40, and list
        // order is kept, so the start is the second entry. The module's own coin stays at 10, so
        // the placed infos are separate objects.
        var placed = module.GetReOrientatedTowerObjInfos(new Vector3(0, 50, 0), Quaternion.Euler(0, 10, 0), out placedStart);
        Assert.Equal(new Vector3(0, 60, 0), placed[0].position);
        Assert.Equal(40, placed[0].rotation.eulerAngles.y, 2);
        Assert.Same(placed[1], placedStart);
        Assert.Equal(new Vector3(0, 50, 0), placedStart.position);
        Assert.Equal(new Vector3(0, 10, 0), piece.position);
    }

    [Fact]
    public void PoolSpawnsDespawnsAndTopsUp()
    {
        var play = Play.MainMenu();
        var marker = SceneKit.Prefab("Marker").AddComponent<HeightMarker>();
        marker.prefabId = "Marker";
        var pools = PoolManager.Instance;
        // The pool starts with two markers, and two spawns leave it with none inactive. A third
        // spawn then grows it: the count becomes 102, the new one is named Marker_2, and a top-up
        // message is printed.
        var pool = pools.CreatePool(marker.gameObject, 2);

        var first = pools.Spawn<HeightMarker>("Marker", new Vector3(0, 5, 0), Quaternion.identity);
        var second = pools.Spawn<HeightMarker>("Marker", Vector3.zero, Quaternion.identity);
        Assert.True(first.gameObject.activeInHierarchy && first.HasSpawned);
        Assert.Equal(new Vector3(0, 5, 0), first.transform.position);
        Assert.Empty(pool.inactiveObjects);

        var third = pools.Spawn<HeightMarker>("Marker", Vector3.zero, Quaternion.identity);
        Assert.Equal(102, pool.count);
        Assert.Equal("Marker_2", third.name);

        // A despawned object is deactivated and goes to the end of the inactive list. An unknown
        // id spawns nothing.
        pools.Despawn(first);
        Assert.False(first.gameObject.activeInHierarchy || first.HasSpawned);
        Assert.Same(first, pool.inactiveObjects.Last());
        Assert.Null(pools.Spawn<HeightMarker>("Unknown", Vector3.zero, Quaternion.identity));
        Assert.Contains("Topping up Pool Marker", play.Output);

        // After the clear, a new pool of one gives an active object following a 0.1 s wait.
        pools.ClearPool();
        pools.CreatePool(marker.gameObject, 1);
        play.Do("wait 0.1");
        Assert.True(pools.Spawn<HeightMarker>("Marker", Vector3.zero, Quaternion.identity).gameObject.activeInHierarchy);
    }

    [Fact]
    public void FsmControllerTransitionsWithData()
    {
        var go = SceneKit.Root("Machine");
        var fsm = go.AddComponent<FSMController>();
        fsm.fsmName = "Test";
        fsm.stateNames = new List<string> { "RecordingState", "OtherState" };
        // Only "go" from RecordingState and "back" from OtherState lead anywhere.
        fsm.transitions = new List<FSMTransition>
        {
            new FSMTransition { fromState = "RecordingState", transition = "go", toState = "OtherState" },
            new FSMTransition { fromState = "OtherState", transition = "back", toState = "RecordingState" }
        };
        // Activated only after it is configured; from then on GetFSM finds it by its name.
        go.SetActive(true);
        Assert.Same(fsm, FSMController.GetFSM("Test"));

        // After starting, both states exist as components on the object, and the first listed is
        // current.
        fsm.StartFSM();
        var first = go.GetComponent<RecordingState>();
        var other = go.GetComponent<OtherState>();
        Assert.Same(first, fsm.currentState);

        // The data arrives wrapped in an object array. The log shows the first state entered with
        // no data and then exited.
        fsm.PerformTransition("go", "payload");
        Assert.Same(other, fsm.currentState);
        Assert.Equal("payload", ((object[])other.dataObject)[0]);
        Assert.Equal(new[] { "enter ", "exit" }, first.log);

        // OtherState has no "go" transition, so the state stays as it is.
        fsm.PerformTransition("go");
        Assert.Same(other, fsm.currentState);
        fsm.PerformTransition("back");
        Assert.Same(first, fsm.currentState);
        Object.Destroy(go);
    }
}
