/*
 * Saved settings of a stationary platform; Clone returns a new instance with the base fields and
 * the three flags copied, so the two can be changed independently.
 */
using UnityEngine;

[System.Serializable]
public class StationaryPlatformInfo : TowerObjectInfo
{
    public bool nonSpawnablePlatform;
    public bool startModule;
    public bool endModule;

    public override object Clone()
    {
        return new StationaryPlatformInfo
        {
            prefabName = prefabName,
            rotation = rotation,
            position = position,
            instanceID = instanceID,
            nonSpawnablePlatform = nonSpawnablePlatform,
            startModule = startModule,
            endModule = endModule
        };
    }
}
