// Stand-in for 2D Toolkit's scrollable area: keeps its content length; nothing scrolls or draws.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    public float ContentLength { get; set; }
}
