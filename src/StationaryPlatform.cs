/*
 * A fixed platform whose editor toggles mark it as the level start, a start or end module, or
 * unspawnable. Turning the starting flag on clears it on every other stationary platform the
 * builder tracks, and only the spawn and module flags are saved and restored.
 */
using UnityEngine;

public class StationaryPlatform : GenericPlatform
{
	public bool isStartingPlatform;
	public bool nonSpawnablePlatform;
	public bool isStartModule;
	public bool isEndModule;
	protected bool previousStartingPlatformValue;
	
    public override void EditorGUIOptions()
    {
        base.EditorGUIOptions();
        isStartingPlatform = GUILayout.Toggle(isStartingPlatform, "Starting Platform");
        nonSpawnablePlatform = GUILayout.Toggle(nonSpawnablePlatform, "nonSpawnablePlatform");
        isStartModule = GUILayout.Toggle(isStartModule, "Start Module");
        isEndModule = GUILayout.Toggle(isEndModule, "End Module");
        // An unspawnable platform cannot be the starting one, so the flag is forced off.
        if (nonSpawnablePlatform)
        {
            isStartingPlatform = false;
        }

        // Compared with the value from the previous GUI pass so the other platforms are cleared
        // once, on the pass this one is switched on, not on every pass.
        if (isStartingPlatform != previousStartingPlatformValue)
        {
            if (isStartingPlatform == true)
            {
                foreach (TowerObject obj in TowerBuilder.Instance.objectHashCodes.Values)
                {
                    if (obj is StationaryPlatform && obj != this)
                    {
                        ((StationaryPlatform)obj).isStartingPlatform = false;
                    }
                }
            }
        }

        previousStartingPlatformValue = isStartingPlatform;
    }

    public override void ApplySettings(TowerObjectInfo objectInfo)
    {
        // Throws InvalidCastException unless the info is a StationaryPlatformInfo.
        StationaryPlatformInfo platformInfo = (StationaryPlatformInfo)objectInfo;
        base.ApplySettings(objectInfo);
        nonSpawnablePlatform = platformInfo.nonSpawnablePlatform;
        isStartModule = platformInfo.startModule;
        isEndModule = platformInfo.endModule;
    }

    public override TowerObjectInfo GetPlatformInfo()
    {
        return new StationaryPlatformInfo
        {
            prefabName = name,
            rotation = transform.rotation,
            position = transform.position,
            nonSpawnablePlatform = nonSpawnablePlatform,
            instanceID = instanceID,
            startModule = isStartModule,
            endModule = isEndModule
        };
    }
}
