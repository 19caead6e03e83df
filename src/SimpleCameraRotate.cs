/*
 * Rotates the camera about Y while the left mouse button is held, by turning a separate pivot
 * object with horizontal mouse movement.
 */
using UnityEngine;

public class SimpleCameraRotate : MonoBehaviour {

	private Vector3 previousMousePosition;
	private Transform pivot;

	// Use this for initialization
	void Start () {
		pivot = new GameObject("CameraPivot").transform;
		previousMousePosition = Input.mousePosition;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		float offX = (Input.mousePosition.x - previousMousePosition.x);
		if(Input.GetMouseButton(0)) {
			pivot.Rotate(0, offX * Time.deltaTime * 5, 0);
		}
		
		// Slerps the camera toward the pivot every frame, so it keeps settling after the button is
		// released.
		transform.rotation = Quaternion.Slerp(transform.rotation, pivot.rotation , 10 * Time.deltaTime);	
		
		// Saved every frame, including while the button is up, so a new press does not apply
		// movement made beforehand.
		previousMousePosition = Input.mousePosition;
	
		
	}
}
