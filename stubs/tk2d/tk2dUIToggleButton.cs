// Stand-in for 2D Toolkit's toggle button: a click on its UI item flips IsOn, and a change of IsOn raises OnToggle.
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour
{
    public tk2dUIItem uiItem;
    public event System.Action<tk2dUIToggleButton> OnToggle;

    bool isOn;
    tk2dUIItem listenedItem;

    public bool IsOn
    {
        get { return isOn; }
        set
        {
            if (isOn == value)
                return;
            isOn = value;
            if (OnToggle != null)
                OnToggle(this);
        }
    }

    void OnEnable()
    {
        listenedItem = uiItem != null ? uiItem : GetComponent<tk2dUIItem>();
        if (listenedItem != null)
            listenedItem.OnClick += HandleClick;
    }

    void OnDisable()
    {
        if (listenedItem != null)
            listenedItem.OnClick -= HandleClick;
        listenedItem = null;
    }

    void HandleClick()
    {
        IsOn = !IsOn;
    }
}
