using UnityEngine;

public class AngleDiffTest : MonoBehaviour {
	
	public float angleDiff;
	public Transform a;
	public Transform b;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Quaternion.Angle gives the unsigned angle between the two rotations in degrees, from 0
		// to 180.
		angleDiff = Quaternion.Angle(a.rotation, b.rotation);
	}
}
