/*
 * Builds a column of floor-number labels above this object, counting down from startingFloor with
 * one label every floorHeight units. It keeps the column turned with the player by the offset
 * captured in Start. LateUpdate adds at most one label per frame.
 */
using UnityEngine;

public class FloorCounterController : MonoBehaviour {
	public PlayerController player;
	Quaternion rotationDiff;
	public FloorCounter floorCounterPrefab;

	FloorCounter lastCounter;
	public int startingFloor = 300;
	public float floorHeight = 80f;
	void Start () {
		// Fixed offset between the player's facing and this object's, reapplied each LateUpdate.
		rotationDiff = Quaternion.FromToRotation(player.transform.forward, transform.forward);
		CreateCounter(startingFloor, 0);
	}

	void LateUpdate () {
		transform.rotation = player.transform.rotation * rotationDiff;
		// The first label is 300 at height 0; once it is under 200 units above the player, 299
		// appears at 80.
		if((lastCounter.transform.position.y - PlayerController.instance.transform.position.y) < 200) {
			CreateCounter(--startingFloor, lastCounter.transform.localPosition.y + floorHeight);
		}
	}
	
	void CreateCounter(int floorNumber, float height) {
		lastCounter = Instantiate(floorCounterPrefab) as FloorCounter;
		lastCounter.transform.parent = transform;
		lastCounter.transform.localPosition = new Vector3(0, height, 0);
		lastCounter.transform.localRotation = Quaternion.identity;
		lastCounter.textMesh.text = floorNumber.ToString();
		lastCounter.textMesh.Commit();
	}
}
