/*
 * Grows the tower as rings of FACES_PER_RING pooled slabs, each ring slabHeight above the last,
 * and keeps rings built up to lookAhead above the player. CreateInitialTower builds from a given
 * bottom without animation, and UpdateTower adds animated rings as the player climbs.
 * DisintegrateTower starts the singularity after a delay. AnimateSingularity then raises
 * disintegrationPivot at a speed that grows with time, drops each ring it passes, and posts
 * PlayerDead once when it passes the player. Init must run first, to create the slab pool and to
 * listen for ClearScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the tower's rings of slabs as the player climbs, and raises the singularity that
/// disintegrates the tower from below.
/// </summary>
public class TowerController : MonoBehaviour
{
    private static TowerController instance;
    private const int FACES_PER_RING = 15;
    // Where the singularity waits while no tower stands.
    private static readonly Vector3 parkedPosition = new Vector3(0, -100000, 0);

    public TowerSlab slabPrefab;
    public Material towerMaterial;
    public Transform disintegrationPivot;
    public float slabHeight = 10f;
    public float lookAhead = 150f;
    public float singularitySpeed = 3f;
    public float singularityAcceleration = 0.05f;
    public int poolSize = 600;

    [HideInInspector]
    public float yOffset;

    private List<List<TowerSlab>> rings = new List<List<TowerSlab>>();
    private float nextRingHeight;
    private bool singularityRunning;
    private float singularityTime;
    private bool playerKilled;

    public static TowerController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(TowerController)) as TowerController;
            }
            return instance;
        }
    }

    void Awake()
    {
        disintegrationPivot.position = parkedPosition;
    }

    public void Init()
    {
        PoolManager.Instance.CreatePool(slabPrefab.gameObject, poolSize);
        NotificationCenter.AddListener(HandleClearScene, NotificationType.ClearScene);
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveListener(HandleClearScene, NotificationType.ClearScene);
    }

    void HandleClearScene(Notification note)
    {
        // The slabs despawn themselves on the same notification.
        rings.Clear();
        StopAllCoroutines();
        singularityRunning = false;
        disintegrationPivot.position = parkedPosition;
    }

    public void CreateInitialTower(float bottom)
    {
        // Cancels any pending singularity start, so a tower rebuilt during the delay does not
        // begin disintegrating.
        StopAllCoroutines();
        singularityRunning = false;
        playerKilled = false;
        disintegrationPivot.position = new Vector3(0, bottom, 0);
        nextRingHeight = bottom;
        // Rings are added until the next ring height reaches lookAhead above the player. With the
        // player and bottom at 0, lookAhead 150 and slabHeight 10, this makes 15 rings, the last
        // at height 140.
        yOffset = PlayerController.instance.transform.position.y + lookAhead;
        while (nextRingHeight < yOffset)
        {
            AddRing(false);
        }
    }

    public void UpdateTower()
    {
        yOffset = PlayerController.instance.transform.position.y + lookAhead;
        while (nextRingHeight < yOffset)
        {
            AddRing(true);
        }
    }

    void AddRing(bool animate)
    {
        var ring = new List<TowerSlab>();
        // The texture repeats every ten rings.
        float uvHeight = 0.1f;
        // The offset depends on the ring's absolute height. With slabHeight 10, a ring at height
        // 130 gives Repeat(13, 10) = 3 and an offset of 0.3.
        float uvYoffset = Mathf.Repeat(nextRingHeight / slabHeight, 10) * uvHeight;
        for (int i = 0; i < FACES_PER_RING; i++)
        {
            // Face i is turned i * 24 degrees about the tower's axis (360 / 15), and all faces of
            // a ring share its height.
            TowerSlab slab = PoolManager.Instance.Spawn<TowerSlab>(slabPrefab.prefabId, new Vector3(0, nextRingHeight, 0), Quaternion.Euler(0, i * 360f / FACES_PER_RING, 0));
            slab.transform.parent = transform;
            slab.Init(towerMaterial, animate, i, uvHeight, uvYoffset);
            ring.Add(slab);
        }
        rings.Add(ring);
        nextRingHeight += slabHeight;
    }

    public void DisintegrateTower(float delay)
    {
        // Calling again restarts the delay, because StopAllCoroutines drops any earlier pending
        // start.
        StopAllCoroutines();
        StartCoroutine(StartSingularity(delay));
    }

    IEnumerator StartSingularity(float delay)
    {
        // WaitForSeconds uses scaled time, so the delay stretches while the time scale is lowered.
        yield return new WaitForSeconds(delay);
        singularityRunning = true;
        singularityTime = 0;
        NotificationCenter.Post(NotificationType.SingularityStart);
    }

    public void AnimateSingularity()
    {
        if (!singularityRunning)
            return;

        singularityTime += Time.deltaTime;
        // The speed grows by singularityAcceleration for each second of running. With the defaults
        // it is 3 units per second at the start and 3 + 0.05 * 60 = 6 after a minute.
        float speed = singularitySpeed + singularityAcceleration * singularityTime;
        disintegrationPivot.position += Vector3.up * speed * Time.deltaTime;
        float height = disintegrationPivot.position.y;

        // Rings that the singularity has passed fall away.
        while (rings.Count > 0 && rings[0].Count > 0 && rings[0][0].transform.position.y < height)
        {
            // A ring is judged by its first slab, which sits at the ring's height like all the
            // others. Each slab gets its own random exit delay of up to 0.5 s.
            foreach (TowerSlab slab in rings[0])
            {
                slab.AnimateExit(Random.Range(0f, 0.5f));
            }
            rings.RemoveAt(0);
        }

        // playerKilled limits this to one PlayerDead per tower; CreateInitialTower clears it.
        if (!playerKilled && height > PlayerController.instance.transform.position.y)
        {
            playerKilled = true;
            NotificationCenter.Post(NotificationType.PlayerDead);
        }
    }
}
