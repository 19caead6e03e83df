/*
 * Keeps pools of prefab copies so objects are reused rather than created and destroyed. CreatePool
 * instantiates copies under a per-prefab root that is a child of this object, keyed by the
 * prefab's PoolObject prefabId. Spawn takes the first inactive copy, detaches it and places it,
 * and grows the pool when it is empty. Despawn reparents a copy under its root and returns it to
 * the inactive list. Instance finds the scene's PoolManager lazily, and RenderPrepareAllObjects
 * briefly shows one copy per pool in front of the camera before hiding them again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    /// <summary>
    /// Filled only by the Instance getter, so it stays null until Instance is first read.
    /// </summary>
    private static PoolManager _instance = null;

    /// <summary>
    /// Applied to this object in Awake and to each pool root created later.
    /// </summary>
    [HideInInspector] public int layer;

    /// <summary>
    /// CreatePool and ClearPool keep these three collections in step: the two lists record pools in
    /// creation order, and the dictionary looks up a pool by prefabId. Unity does not serialize a
    /// Dictionary, so only the lists appear in the Inspector.
    /// </summary>
    public List<string> poolIds = new List<string>();
    public List<Pool> poolList = new List<Pool>();
    public Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

    public static PoolManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Searches the loaded scene once; later reads return the cached reference.
                _instance = FindObjectOfType(typeof(PoolManager)) as PoolManager;
                if (_instance == null)
                {
                    Debug.LogError(
                        "Could not locate a PoolManager object. You have to have exactly one PoolManager in the scene.");
                }
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // A second manager is destroyed only if another one was already cached through Instance.
        if (_instance != null && _instance != this)
        {
            Debug.Log("Cannot have more than one PoolManager in the scene. Destroying this instance.");
            Destroy(gameObject);
            return;
        }
        gameObject.layer = layer;
    }

    public void ClearPool()
    {
        foreach (var pool in poolList)
        {
            // Destroying a root also destroys the copies parented under it; spawned copies are no
            // longer its children, so they survive this.
            Destroy(pool.root.gameObject);
        }
        poolIds.Clear();
        poolList.Clear();
        pools.Clear();
    }

    public Pool CreatePool(GameObject prefab, int count)
    {
        GameObject poolObject;
        var start = 0;
        var pool = new Pool();
        // Throws if the prefab has no PoolObject on its root object.
        var poolId = prefab.GetComponent<PoolObject>().prefabId;

        // Top-up case, for example a pool of 10 asked for 5 more gets start 10 and count 15, so
        // the loop below creates copies 10 to 14 and their names stay unique.
        if (poolIds.Contains(poolId))
        {
            Debug.LogWarning("Topping up Pool " + poolId);
            pool = pools[poolId];
            start = pool.count;
            pool.prefab = prefab;
            pool.count += count;
            poolObject = pool.root.gameObject;
        }
        else
        {
            poolIds.Add(poolId);
            poolList.Add(pool);
            pool.count = count;
            pool.prefab = prefab;
            poolObject = new GameObject(pool.prefab.name + "_Pool");
            poolObject.layer = layer;
            // The root starts inactive, which hides every copy parented under it until Spawn
            // detaches that copy.
            poolObject.SetActive(false);
            poolObject.transform.parent = transform;
            poolObject.transform.localPosition = Vector3.zero;
            pool.root = poolObject.transform;

            if (!pools.ContainsKey(poolId))
            {
                pools.Add(poolId, pool);
            }
        }

        for (var i = start; i < pool.count; i++)
        {
            var prefabInstance = Instantiate(pool.prefab) as GameObject;
            var poolObjectComp = prefabInstance.GetComponentInChildren<PoolObject>();
            // Overwritten for each copy, so the pool keeps the layer of the last copy created.
            pool.layer = prefabInstance.gameObject.layer;
            prefabInstance.name = poolId + "_" + i;
            prefabInstance.transform.parent = poolObject.transform;
            prefabInstance.transform.localPosition = Vector3.zero;
            // Only the first PoolObject found in the copy's hierarchy is pooled, and Spawn and
            // Despawn move that component's transform.
            pool.inactiveObjects.Add(poolObjectComp);
        }
        return pool;
    }

    public delegate void InitializationFinishedHandler();

    public event InitializationFinishedHandler InitializationFinished;

    public void RenderPrepareAllObjects(float distanceFromCamera, System.Action onComplete)
    {
        StartCoroutine(RenderPrepareAllObjectsCoroutine(distanceFromCamera, onComplete));
    }

    IEnumerator RenderPrepareAllObjectsCoroutine(float distanceFromCamera, System.Action onComplete)
    {
        // Moves this manager, and with it every pool root and its copies, in front of the main
        // camera so the shown copies fall into view.
        transform.position = Camera.main.transform.position + Camera.main.transform.forward * distanceFromCamera;

        foreach (var p in pools.Values)
        {
            foreach (var po in p.inactiveObjects)
            {
                po.gameObject.SetActive(false);
            }
            // Leaves one active copy per pool and activates the root, so one copy of each prefab
            // is drawn this frame; this needs at least one inactive copy in every pool.
            p.inactiveObjects[0].gameObject.SetActive(true);
            p.root.gameObject.SetActive(true);
        }

        // Waits until the frame has been rendered before hiding the roots again.
        yield return new WaitForEndOfFrame();

        foreach (var p in pools.Values)
        {
            foreach (var po in p.inactiveObjects)
            {
                po.gameObject.SetActive(true);
            }
            // Every copy is now active itself but hidden by its inactive root, so it shows as soon
            // as Spawn unparents it.
            p.root.gameObject.SetActive(false);
        }
        // Runs one frame after the call at the earliest.
        onComplete();
    }

    public T Spawn<T>(string prefabId, Vector3 position, Quaternion rotation)
        where T : PoolObject
    {
        PoolObject poolObject = null;

        if (!pools.ContainsKey(prefabId))
        {
            Debug.LogError("Pool with id " + prefabId + " does not exist ");
            return null;
        }

        var pool = pools[prefabId];

        // An empty pool grows by 100 copies through CreatePool's top-up path, because the prefab's
        // id matches this pool.
        if (pool.inactiveObjects.Count == 0)
        {
            CreatePool(pool.prefab, 100);
        }
        // Takes copies from the front of the list while Despawn appends at the back, so copies are
        // reused in first-in, first-out order.
        poolObject = pool.inactiveObjects[0];
        pool.inactiveObjects.RemoveAt(0);

        if (poolObject != null)
        {
            var poolTransform = poolObject.transform;
            // Detaching the copy from the inactive root is what makes it visible.
            poolTransform.parent = null;
            poolObject.transform.position = position;
            poolObject.transform.rotation = rotation;

            // OnSpawn runs after placement but while HasSpawned is still false; Despawn does the
            // reverse, clearing the flag before OnDespawn.
            poolObject.OnSpawn();
            poolObject.HasSpawned = true;
        }
        else
        {
            Debug.LogError("Something went wrong, the spawn method of the poolmanager returned a null object ");
        }
        // The as cast yields null when the pooled component is not a T.
        return poolObject as T;
    }

    public void Despawn(PoolObject poolObject)
    {
        if (poolObject == null)
            return;

        // Throws KeyNotFoundException when no pool exists for the object's prefabId.
        var pool = pools[poolObject.prefabId];
        var poolTransform = poolObject.transform;
        poolTransform.parent = pool.root;
        // Parks the copy at this manager's own position and rotation.
        poolTransform.position = transform.position;
        poolTransform.rotation = transform.rotation;

        if (pool.inactiveObjects.Contains(poolObject))
        {
            Debug.LogError("Multiple despawning " + poolObject.prefabId);
        }

        pool.inactiveObjects.Add(poolObject);
        poolObject.HasSpawned = false;
        poolObject.OnDespawn();
    }

    /// <summary>
    /// Raises InitializationFinished only when at least one handler is subscribed.
    /// </summary>
    protected void OnInitializationFinished()
    {
        if (InitializationFinished != null)
        {
            InitializationFinished();
        }
    }

    /// <summary>
    /// Depth-first: sets the layer on the object and then on each child's whole subtree; a null
    /// object is ignored.
    /// </summary>
    public void SetLayerRecursively(GameObject gObject, int layer)
    {
        if (gObject == null)
            return;

        gObject.layer = layer;
        foreach (Transform child in gObject.transform)
        {
            if (child == null)
                continue;
            SetLayerRecursively(child.gameObject, layer);
        }
    }
}
