/*
 * Builds the level data and the pieces on screen. LoadLevel reads the module list from the JSON
 * resource Levels, and PopulatePool fills one pool per prefab; each posts LoadSyncPoint before its
 * callback. GenerateRandomLevel chains GameSettings.LEVEL_GENERATION_SIZE modules, each picked by
 * a difficulty drawn around a mean that climbs with the module's index, into one list of
 * TowerObjectInfo sorted by height. It also moves the player's StartingPlatform to the first
 * module's start. CullTowerObjects spawns the pieces that fall inside a height band around the
 * player from that list, and ResetTowerObjectInfos with InitCulling make the same list ready for
 * another run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Loads the level modules, chains them into a random level, and spawns the level's pieces from
/// their pools as the player nears them.
/// </summary>
public class TowerBuilder : MonoBehaviour
{
    private static TowerBuilder instance;

    // One TowerObject prefab for each prefabName the levels use.
    public List<TowerObject> prefabs = new List<TowerObject>();
    public float cullingRangeAbove = 150f;
    public float cullingRangeBelow = 50f;
    public int maxDifficulty = 5;
    public float difficultySigma = 1f;
    // How many modules it takes for the mean difficulty to rise by one.
    public float modulesPerDifficulty = 1.5f;

    [HideInInspector]
    public List<PlatformGroupModuleInfo> modules = new List<PlatformGroupModuleInfo>();
    [HideInInspector]
    public List<TowerObjectInfo> towerObjectInfos = new List<TowerObjectInfo>();
    // Pieces made in the editor, by their hash codes.
    public Dictionary<int, TowerObject> objectHashCodes = new Dictionary<int, TowerObject>();

    private GaussianGenerator gaussianGenerator = new GaussianGenerator();
    private int cullingIndex;

    public static TowerBuilder Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(TowerBuilder)) as TowerBuilder;
            }
            return instance;
        }
    }

    public void LoadLevel(Action onComplete)
    {
        TextAsset levels = Resources.Load<TextAsset>("Levels");
        modules = JsonConvert.DeserializeObject<List<PlatformGroupModuleInfo>>(levels.text,
            new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
        foreach (PlatformGroupModuleInfo module in modules)
        {
            module.NormalizeTowerObjectInfos();
        }
        NotificationCenter.Post(NotificationType.LoadSyncPoint);
        onComplete();
    }

    public void PopulatePool(Action onComplete)
    {
        foreach (TowerObject prefab in prefabs)
        {
            PoolManager.Instance.CreatePool(prefab.gameObject, prefab.poolPopulationSize);
        }
        NotificationCenter.Post(NotificationType.LoadSyncPoint);
        onComplete();
    }

    public void GenerateRandomLevel()
    {
        towerObjectInfos.Clear();
        Vector3 position = Vector3.zero;
        Quaternion rotation = Quaternion.identity;

        for (int i = 0; i < GameSettings.LEVEL_GENERATION_SIZE; i++)
        {
            // The mean difficulty rises with the module's index.
            float mean = Mathf.Min(i / modulesPerDifficulty, maxDifficulty);
            // With modulesPerDifficulty at 1.5, the mean is 0, 0.67, 1.33 and 2 for modules 0 to
            // 3, and it is capped at maxDifficulty 5 from module 8 on, where 8 / 1.5 is 5.33. The
            // cast to int truncates the drawn value toward zero.
            int difficulty = (int)gaussianGenerator.NextDouble(mean, difficultySigma, -0.5f, maxDifficulty + 0.5f, 0);
            PlatformGroupModuleInfo module = PickModule(difficulty);

            // Each module starts at the end pose of the one before it, so the chain continues in
            // order up the tower.
            ModuleSpawnInfo spawnInfo = new ModuleSpawnInfo(module, position, rotation);
            towerObjectInfos.AddRange(spawnInfo.GetModuleTowerObjectInfos());
            if (i == 0)
            {
                // Only the first module's starting platform becomes the player's start;
                // HandleSaveCheckpoint in PlayerController can move it later.
                PlayerController.instance.StartingPlatform.position = spawnInfo.startingPlatformInfo.position;
                PlayerController.instance.StartingPlatform.rotation = spawnInfo.startingPlatformInfo.rotation;
            }
            position = spawnInfo.EndPosition;
            rotation = spawnInfo.EndRotation;
        }

        // Sorted by height, culling walks up the list.
        towerObjectInfos.Sort((a, b) => a.position.y.CompareTo(b.position.y));
    }

    // A random module of the difficulty, or of the nearest difficulty that has one.
    PlatformGroupModuleInfo PickModule(int difficulty)
    {
        List<PlatformGroupModuleInfo> candidates = new List<PlatformGroupModuleInfo>();
        // The search widens by one difficulty step per pass. For difficulty 4 with modules only at
        // 2 and 6, distances 0 and 1 find nothing, and distance 2 takes the modules at 2 and 6
        // together as candidates. modules must not be empty, or no distance ever yields one.
        for (int distance = 0; candidates.Count == 0; distance++)
        {
            candidates = modules.FindAll(m => Mathf.Abs(m.difficulty - difficulty) == distance);
        }
        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    /// <summary>
    /// Clears the spawn state of every piece, so the same generated level can be spawned again
    /// without generating a new one. InitCulling must also put cullingIndex back to 0.
    /// </summary>
    public void ResetTowerObjectInfos()
    {
        foreach (TowerObjectInfo info in towerObjectInfos)
        {
            info.wasSpawned = false;
            info.wasConsumed = false;
            info.wasUsed = false;
            info.objInstance = null;
        }
    }

    public void InitCulling()
    {
        cullingIndex = 0;
    }

    public void CullTowerObjects()
    {
        float height = PlayerController.instance.transform.position.y;
        Transform start = PlayerController.instance.StartingPlatform;

        // Pieces left too far below are passed over for good.
        while (cullingIndex < towerObjectInfos.Count && (towerObjectInfos[cullingIndex].wasSpawned ||
            towerObjectInfos[cullingIndex].position.y < height - cullingRangeBelow))
        {
            cullingIndex++;
        }

        // The loop stops at the first piece above height + cullingRangeAbove, which the sort by
        // height allows; at height 100 with the defaults, the band is 50 to 250. Pieces already
        // spawned that cullingIndex has not yet passed are skipped by their wasSpawned flag.
        for (int i = cullingIndex; i < towerObjectInfos.Count && towerObjectInfos[i].position.y <= height + cullingRangeAbove; i++)
        {
            TowerObjectInfo info = towerObjectInfos[i];
            if (info.wasSpawned || info.position.y < height - cullingRangeBelow)
                continue;

            TowerObject obj = PoolManager.Instance.Spawn<TowerObject>(info.prefabName, info.position, info.rotation);
            info.wasSpawned = true;
            info.objInstance = obj;
            obj.towerObjectInfo = info;
            obj.ApplySettings(info);
            // A pooled object may still hold the action from its last spawn, so it is cleared
            // before the starting-platform check below sets one again.
            obj.onEnterAction = null;

            StationaryPlatform platform = obj as StationaryPlatform;
            if (platform != null)
            {
                // Vector3 equality in Unity allows a tiny tolerance. Only the piece standing at
                // the StartingPlatform marker gets an onEnterAction, and that action posts
                // StartPlatformReady.
                platform.isStartingPlatform = info.position == start.position;
                if (platform.isStartingPlatform)
                {
                    platform.onEnterAction = () => NotificationCenter.Post(NotificationType.StartPlatformReady);
                }
            }
            obj.Activate();
        }
    }

    /// <summary>
    /// Makes one piece of the prefab for the level editor, at the starting platform.
    /// </summary>
    public TowerObject CreateTunnelObject(string prefabName)
    {
        Transform start = PlayerController.instance.StartingPlatform;
        // Unlike culled pieces, this one takes its info from the object itself and is indexed in
        // objectHashCodes by GetHashCode.
        TowerObject obj = PoolManager.Instance.Spawn<TowerObject>(prefabName, start.position, start.rotation);
        obj.name = prefabName;
        obj.towerObjectInfo = obj.GetPlatformInfo();
        obj.onEnterAction = null;
        objectHashCodes[obj.GetHashCode()] = obj;
        obj.Activate();
        return obj;
    }
}
