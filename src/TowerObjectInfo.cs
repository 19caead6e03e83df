/*
 * Serializable record of one placed tower object. The JsonIgnore fields are runtime bookkeeping
 * left out of JSON, and Clone copies only the four saved fields, so a clone starts with no
 * instance and all flags false.
 */
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class TowerObjectInfo: System.ICloneable
{
    public string prefabName;
    public Quaternion rotation;
    public Vector3 position;
    public int instanceID;
    [JsonIgnore]
    public TowerObject objInstance;
    [JsonIgnore]
    public bool wasSpawned;
    [JsonIgnore]
    public bool wasConsumed;
    [JsonIgnore]
    public bool wasUsed;

    public virtual object Clone()
    {
        return new TowerObjectInfo
        {
            prefabName = prefabName,
            rotation = rotation,
            position = position,
            instanceID = instanceID
        };
    }
}
