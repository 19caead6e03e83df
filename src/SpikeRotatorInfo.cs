/*
 * Saved settings of a spike rotator; Clone copies the base fields plus duration, offset and
 * direction into a new instance, so editing the copy leaves the original unchanged.
 */
using UnityEngine;

[System.Serializable]
public class SpikeRotatorInfo : TowerObjectInfo
{
    public float duration;
    public float timeOffset;
    public bool clockwiseMotion;

    public override object Clone()
    {
        return new SpikeRotatorInfo
        {
            prefabName = prefabName,
            rotation = rotation,
            position = position,
            instanceID = instanceID,
            duration = duration,
            timeOffset = timeOffset,
            clockwiseMotion = clockwiseMotion
        };
    }
}
