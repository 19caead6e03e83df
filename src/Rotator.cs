using UnityEngine;

[ExecuteInEditMode]
public class Rotator : MonoBehaviour {
	
	public Vector3 rotationDir;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// This also runs in the editor. rotationDir is in degrees per second about each axis.
		transform.Rotate(rotationDir * Time.deltaTime);
	}
}
