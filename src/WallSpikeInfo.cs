/*
 * Saved settings of wall spikes; Clone returns a new instance with the base fields plus duration,
 * offset and delay copied.
 */
using UnityEngine;

[System.Serializable]
public class WallSpikeInfo : TowerObjectInfo
{
    public float duration;
    public float timeOffset;
    public float delay;

    public override object Clone()
    {
        return new WallSpikeInfo
        {
            prefabName = prefabName,
            rotation = rotation,
            position = position,
            instanceID = instanceID,
            duration = duration,
            timeOffset = timeOffset,
            delay = delay
        };
    }
}
