/*
 * Repaints every vertex of this object's mesh with color each frame, so color changes show at
 * once.
 */
using UnityEngine;

public class VertexColorController : MonoBehaviour {
	MeshFilter mf;
	Mesh mesh;

	public Color color;
	Color[] vertexColors;
	
	void Awake() {
		mf = GetComponent<MeshFilter>();
		// MeshFilter.mesh gives this object its own mesh copy, so other users of the shared mesh
		// keep their colors.
		mesh = mf.mesh;
		// Sized once here, which assumes the vertex count does not change later.
		vertexColors = new Color[mesh.vertexCount];
	}
	
	void Start () {
	
	}
	
	void Update () {
		for(int i = 0; i < vertexColors.Length; i++) {
			vertexColors[i] = color;
		}
		mesh.colors = vertexColors;
	}
}
