// Stand-in for 2D Toolkit's text mesh: keeps its text and colour; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; }
    public Color color { get; set; } = Color.white;

    public void Commit()
    {
    }
}
