using UnityEngine;

/// <summary>
/// Marker component for prefabs spawned by TowerTextController.
/// </summary>
public class TowerText : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
