/*
 * Describes where one platform-group module sits in the tower. The end position and rotation come
 * from moduleInfo applied to this placement, ready for chaining the next module.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModuleSpawnInfo {
	public Quaternion rotation;
	public Vector3 position;
	public StationaryPlatform startingPlatform;
    public StationaryPlatformInfo startingPlatformInfo;
	public PlatformGroupModuleInfo moduleInfo;

    public Vector3 EndPosition {
        get {
            return moduleInfo.GetNextPosition(position);
        }
    }

    public Quaternion EndRotation {
        get {
            return moduleInfo.GetNextRotation(rotation);
        }
    }

    /// <summary>
    /// Sets only the placement and module; startingPlatform and startingPlatformInfo are left
    /// untouched.
    /// </summary>
    public ModuleSpawnInfo(PlatformGroupModuleInfo mInfo, Vector3 pos, Quaternion rot) {
		rotation = rot;
		position = pos;
		moduleInfo = mInfo;
	}

    public List<TowerObjectInfo> GetModuleTowerObjectInfos() {
        // Returns the module's objects moved to this position and rotation, and as a side effect
        // stores the starting platform's info in startingPlatformInfo.
        return moduleInfo.GetReOrientatedTowerObjInfos(position, rotation, out startingPlatformInfo);
    }
}
