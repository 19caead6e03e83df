using UnityEngine;

/// <summary>
/// Fades its floor number with vertical distance from the player.
/// </summary>
public class FloorCounter : MonoBehaviour {
	public tk2dTextMesh textMesh;

	public float alpha;
	public float yDiff;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Full opacity at the player's height, fully transparent at 70 units or more; at 35 units
		// alpha is 0.5.
		float maxAlphaDist = 70f;
		yDiff = Mathf.Clamp(Mathf.Abs(transform.position.y - PlayerController.instance.transform.position.y), 0, maxAlphaDist);
		alpha = Mathf.Abs(1 - (yDiff/maxAlphaDist));
		textMesh.color = new Color(1,1,1,alpha);
	}
}
