using UnityEngine;

/// <summary>
/// In edit mode, puts a starting platform in place, runs the editor's state machine and offers a
/// button per piece prefab; it also moves pieces along the tower, snapped to a grid.
/// </summary>
public class LevelEditor : MonoBehaviour
{
    private static LevelEditor instance;

    public bool isEditMode;
    public FSMController fsmController;
    // The tower's layers, which pointer rays are cast at.
    public LayerMask towerLayers;
    public float heightStep = 5f;
    public float angleStep = 15f;

    private float grabOffset;
    private bool editing;

    public static LevelEditor Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(LevelEditor)) as LevelEditor;
            }
            return instance;
        }
    }

    void Awake()
    {
        if (isEditMode)
        {
            NotificationCenter.AddListener(HandleLoadingComplete, NotificationType.LoadingComplete);
        }
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveListener(HandleLoadingComplete, NotificationType.LoadingComplete);
    }

    void HandleLoadingComplete(Notification note)
    {
        StationaryPlatform start = (StationaryPlatform)TowerBuilder.Instance.CreateTunnelObject("StationaryPlatform");
        start.isStartingPlatform = true;
        start.onEnterAction = () => NotificationCenter.Post(NotificationType.StartPlatformReady);
        fsmController.StartFSM();
        editing = true;
    }

    void OnGUI()
    {
        if (!editing)
            return;

        foreach (TowerObject prefab in TowerBuilder.Instance.prefabs)
        {
            if (GUILayout.Button(prefab.name))
            {
                // A newly constructed piece, as the idle state's paste hands over.
                TowerObject newObject = TowerBuilder.Instance.CreateTunnelObject(prefab.name);
                ToggleColliders(newObject.transform, false);
                fsmController.PerformTransition("construct", new object[] { prefab, newObject });
            }
        }
    }

    public void InitMoveSnap(Transform target)
    {
        ToggleColliders(target, false);
        RaycastHit hit;
        grabOffset = RaycastTower(out hit) ? target.position.y - hit.point.y : 0;
    }

    /// <summary>
    /// Puts the target where the pointer meets the tower, rounded to the grid; false off the tower.
    /// </summary>
    public bool MoveAndSnap(Transform target)
    {
        RaycastHit hit;
        if (!RaycastTower(out hit))
            return false;

        float height = Mathf.Round((hit.point.y + grabOffset) / heightStep) * heightStep;
        // A piece's inner pivot stands on its back side, towards the hit point.
        float angle = Mathf.Atan2(-hit.point.x, -hit.point.z) * Mathf.Rad2Deg;
        angle = Mathf.Round(angle / angleStep) * angleStep;
        target.position = new Vector3(0, height, 0);
        target.rotation = Quaternion.Euler(0, angle, 0);
        return true;
    }

    public void ToggleColliders(Transform target, bool isEnabled)
    {
        foreach (Collider c in target.GetComponentsInChildren<Collider>(true))
        {
            c.enabled = isEnabled;
        }
    }

    bool RaycastTower(out RaycastHit hit)
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        return Physics.Raycast(ray, out hit, Mathf.Infinity, towerLayers);
    }
}
