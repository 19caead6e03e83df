using UnityEngine;

/// <summary>
/// Base of the UI panels. A panel shows and hides through the HTSequence named by its panelId.
/// </summary>
public abstract class UIPanel : MonoBehaviour
{
    public HTSequenceId panelId;
    // What the panel was opened with, as passed to UIController.ChangePanel.
    [HideInInspector]
    public object data;
    [HideInInspector]
    public UIController uiController;

    protected virtual void Awake()
    {
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
        HTSequence.Instance.Play(panelId, false, 1, OnOpenComplete);
    }

    public virtual void Close()
    {
        HTSequence.Instance.Play(panelId, true, 1, () => gameObject.SetActive(false));
        if (uiController.currentPanelId == panelId)
        {
            uiController.currentPanelId = HTSequenceId.None;
        }
        if (panelId == HTSequenceId.MainMenuScreen)
        {
            uiController.mainMenuOpen = false;
        }
    }

    protected virtual void OnOpenComplete()
    {
    }

    // Frees what the closed panel no longer needs.
    protected void ClearMemory()
    {
        System.GC.Collect();
    }

    protected void Dim(GameObject obj, float alpha)
    {
        ButtonConnectivityController.Dim(obj, alpha);
    }
}
