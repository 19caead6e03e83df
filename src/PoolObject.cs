using UnityEngine;

/// <summary>
/// Base of everything PoolManager hands out; prefabId keys the pool and is set on the prefab.
/// </summary>
public abstract class PoolObject : MonoBehaviour
{
    public string prefabId;

    [HideInInspector]
    public bool HasSpawned;

    public abstract void OnSpawn();

    public abstract void OnDespawn();
}
