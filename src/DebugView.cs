/*
 * Lets other components draw debug UI: OnGUI raises OnDebugView on each GUI event, and subscribers
 * draw inside that call. Instance finds the scene's DebugView lazily and returns null, after an
 * error log, if there is none.
 */
using UnityEngine;

public class DebugView : MonoBehaviour
{
    private static DebugView _instance = null;

    // Raised inside OnGUI, so handlers may draw with GUILayout.
    public event System.Action OnDebugView;

    public static DebugView Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(DebugView)) as DebugView;
                if (_instance == null)
                {
                    Debug.LogError("Could not locate a DebugView object in the scene.");
                }
            }
            return _instance;
        }
    }

    private void OnGUI()
    {
        if (OnDebugView != null)
        {
            OnDebugView();
        }
    }
}
