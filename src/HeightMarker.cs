/*
 * Pooled UI label that shows a height in meters and follows that world height on screen.
 * Initialise stores the target point and both cameras. Each Update maps the point through the
 * world camera's viewport into UI-camera space, then fixes local x at 0 and z at -1. Once the
 * point drops below the bottom of the view, the label takes the next distance and index from
 * HeightMarkerController.
 */
using UnityEngine;

public class HeightMarker : PoolObject {
	public tk2dTextMesh textMesh;
	Vector3 markerHeight;
	Camera worldCamera;
	Camera uiCamera;

	bool isActive;


	#region implemented abstract members of PoolObject

	public override void OnSpawn ()
	{
	}

	public override void OnDespawn ()
	{

	}

	#endregion

	private int HeightIndex{
		set{
			// The index is shown times ten. For example, 3 shows "30m".
			textMesh.text = (value * 10).ToString() + "m";
			textMesh.Commit();
		}
	}
	public void Initialise(Vector3 markerHeight, Camera worldCamera, Camera uiCamera, int heightIndex){
		this.markerHeight = markerHeight;
		this.worldCamera = worldCamera;
		this.uiCamera = uiCamera;
		// Update does nothing until Initialise has set this flag.
		isActive = true;
		HeightIndex = heightIndex;
	}

	void Update () {
		if(isActive){
			// world point to viewport point
			Vector3 screenPoint = worldCamera.WorldToViewportPoint(markerHeight);
			
			// viewport point to UI world point
			Vector3 viewportPos = uiCamera.ViewportToWorldPoint(screenPoint);
			
			// set final position
			transform.position = viewportPos;
			// Only y follows the projection; local x and z are fixed so the label stays in one
			// column in front of the UI.
			transform.localPosition = new Vector3(0f, transform.localPosition.y, -1f);

			// A viewport y below -0.1 means the point is a tenth of the view height below the
			// bottom edge, and the label is then reused for the next height.
			if(screenPoint.y < -0.1f){
				markerHeight = HeightMarkerController.Instance.GetNextMarkerDistance();
				HeightIndex = HeightMarkerController.Instance.GetHeightIndex();
			}
		}
	}

}
