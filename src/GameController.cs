using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// Holds no logic; flow is driven by the PlayMaker actions.
/// </summary>
public class GameController : MonoBehaviour {


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
