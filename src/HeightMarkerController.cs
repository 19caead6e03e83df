using System.Collections.Generic;
using UnityEngine;

public class HeightMarkerController : MonoBehaviour
{
    private static HeightMarkerController _instance = null;

    public HeightMarker markerPrefab;
    public int markerCount = 6;
    public Camera uiCamera;
    public float markerSpacing = 10;

    private List<HeightMarker> markers = new List<HeightMarker>();
    // The highest index handed out so far, and the one handed out last.
    private int highestIndex;
    private int lastIndex;

    public static HeightMarkerController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(HeightMarkerController)) as HeightMarkerController;
                if (_instance == null)
                {
                    Debug.LogError("Could not locate a HeightMarkerController object in the scene.");
                }
            }
            return _instance;
        }
    }

    private void Awake()
    {
        NotificationCenter.AddListener(HandleReadyToPlay, NotificationType.ReadyToPlay);
    }

    private void OnDestroy()
    {
        NotificationCenter.RemoveListener(HandleReadyToPlay, NotificationType.ReadyToPlay);
    }

    private void HandleReadyToPlay(Notification note)
    {
        // The markers are made once and reinitialised on every start or respawn.
        if (markers.Count == 0)
        {
            for (var i = 0; i < markerCount; i++)
            {
                var marker = Instantiate(markerPrefab) as HeightMarker;
                marker.transform.parent = transform;
                markers.Add(marker);
            }
        }

        // The lowest marker is the one at or just below the player; the rest follow upward.
        var baseIndex = Mathf.FloorToInt(PlayerController.instance.transform.position.y / markerSpacing);
        for (var i = 0; i < markers.Count; i++)
        {
            var index = baseIndex + i;
            markers[i].Initialise(PointAt(index), Camera.main, uiCamera, index);
        }
        highestIndex = baseIndex + markers.Count - 1;
        lastIndex = highestIndex;
    }

    public Vector3 GetNextMarkerDistance()
    {
        highestIndex++;
        lastIndex = highestIndex;
        return PointAt(highestIndex);
    }

    public int GetHeightIndex()
    {
        return lastIndex;
    }

    // The marker's point on the tower's axis.
    private Vector3 PointAt(int index)
    {
        return new Vector3(0f, index * markerSpacing, 0f);
    }
}
