/*
 * Holds one prefab's pooled copies, their root transform, total created count and the layer, for
 * PoolManager.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Pool
{
    public List<PoolObject> inactiveObjects = new List<PoolObject>();
    public List<PoolObject> activeObjects = new List<PoolObject>();

    public int count;
    public Transform root;
    public GameObject prefab;
    public int layer;
}
