/*
 * Stores a reusable group of tower objects and places copies of it along a path.
 * NormalizeTowerObjectInfos picks the start and end platforms, makes every entry relative to the
 * start, and drops the end from the list. GetReOrientatedTowerObjInfos then clones the entries at
 * a given position and rotation. GetNextPosition and GetNextRotation use the kept end offset to
 * find where the next group begins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

[Serializable]
public class PlatformGroupModuleInfo
{
    /// <summary>
    /// Fields marked JsonIgnore are left out of Newtonsoft JSON; only difficulty and
    /// towerObjectInfos are written.
    /// </summary>
    [JsonIgnore]
    public string name;
    [JsonIgnore]
    public StationaryPlatform startModule;
    [JsonIgnore]
    public StationaryPlatform endModule;
    [JsonIgnore]
    public StationaryPlatformInfo startModuleInfo;
    [JsonIgnore]
    public StationaryPlatformInfo endModuleInfo;
    public int difficulty;
    public List<TowerObjectInfo> towerObjectInfos = new List<TowerObjectInfo>();

    public List<TowerObjectInfo> GetReOrientatedTowerObjInfos(Vector3 pos, Quaternion rot, out StationaryPlatformInfo startingPlatformInfo)
    {
        startingPlatformInfo = null;
        List<TowerObjectInfo> reOrientatedTowerObjectInfos = new List<TowerObjectInfo>();

        for (int i = 0; i < towerObjectInfos.Count; i++)
        {
            TowerObjectInfo originalInfo = towerObjectInfos[i];
            // Works on clones so the stored, normalized entries stay unchanged across placements.
            TowerObjectInfo placedInfo = (TowerObjectInfo)originalInfo.Clone();
            placedInfo.position += pos;
            placedInfo.rotation = rot * placedInfo.rotation;

            reOrientatedTowerObjectInfos.Add(placedInfo);

            // The match is by reference, so startingPlatformInfo stays null if startModuleInfo is
            // not in the list.
            if (originalInfo == startModuleInfo)
            {
                startingPlatformInfo = (StationaryPlatformInfo)placedInfo;
            }
        }

        return reOrientatedTowerObjectInfos;
    }

    public Vector3 GetNextPosition(Vector3 startPosition)
    {
        // Example: a start of (0,10,0) and an end offset of (0,5,2) give (0,15,2).
        return startPosition + endModuleInfo.position;
    }

    public Quaternion GetNextRotation(Quaternion startRotation)
    {
        return startRotation * endModuleInfo.rotation;
    }

    public void NormalizeTowerObjectInfos()
    {
        // If no start platform is flagged, startModuleInfo is null and the loop below throws.
        startModuleInfo = (StationaryPlatformInfo)towerObjectInfos.Find(result => result is StationaryPlatformInfo && ((StationaryPlatformInfo)result).startModule);
        endModuleInfo = (StationaryPlatformInfo)towerObjectInfos.Find(result => result is StationaryPlatformInfo && ((StationaryPlatformInfo)result).endModule);

        for (int i = 0; i < towerObjectInfos.Count; i++)
        {
            TowerObjectInfo info = towerObjectInfos[i];
            if (info != startModuleInfo)
            {
                // The end module is normalized before it is removed, so its offsets stay usable by
                // GetNextPosition and GetNextRotation.
                info.rotation = Quaternion.Inverse(startModuleInfo.rotation) * info.rotation;
                info.position -= startModuleInfo.position;
            }
        }
        startModuleInfo.rotation = Quaternion.identity;
        startModuleInfo.position = Vector3.zero;

        //Clear out the end module stuff
        towerObjectInfos.Remove(endModuleInfo);
    }
}

[Serializable]
public class PlatformGroupModule : MonoBehaviour
{
    public StationaryPlatform startModule;
    public StationaryPlatform endModule;
    public bool leftEntryDir;
    public bool leftExitDir;
    public List<TowerObjectInfo> towerObjectInfos = new List<TowerObjectInfo>();
}
