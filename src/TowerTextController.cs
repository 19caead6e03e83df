/*
 * Pressing H places a new TowerText 5 units below the player, turned to match the player's
 * rotation.
 */
using UnityEngine;

public class TowerTextController : MonoBehaviour {
	public TowerText towerTextPrefab;
	
	void Start () {
	
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.H)) {
			CreateText();
		}
	}

	void CreateText() {
		TowerText text = Instantiate(towerTextPrefab) as TowerText;
		text.transform.position = PlayerController.instance.transform.position - Vector3.up * 5;
		text.transform.rotation = PlayerController.instance.transform.rotation;
	}
}
