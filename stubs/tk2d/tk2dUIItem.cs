// Stand-in for 2D Toolkit's touchable UI item: the host simulates touches, which raise its events.
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class tk2dUIItem : MonoBehaviour
{
    public event System.Action OnClick;
    public event System.Action OnDown;
    public event System.Action OnUp;

    public void SimulateDown()
    {
        if (OnDown != null)
            OnDown();
    }

    public void SimulateUp()
    {
        if (OnUp != null)
            OnUp();
    }

    public void SimulateClick()
    {
        if (OnClick != null)
            OnClick();
    }
}
