using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the UI panels below it, one at a time.
/// </summary>
public class UIController : MonoBehaviour
{
    private static UIController instance;

    // The GameController's state machine, which the panels send their events to.
    public PlayMakerFSM fsm;
    // The main menu is the screen under the others: while it is open, currentPanelId stays None.
    [HideInInspector]
    public HTSequenceId currentPanelId = HTSequenceId.None;
    [HideInInspector]
    public bool mainMenuOpen;
    private Dictionary<HTSequenceId, UIPanel> panels = new Dictionary<HTSequenceId, UIPanel>();

    public static UIController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(UIController)) as UIController;
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true))
        {
            panel.uiController = this;
            panels[panel.panelId] = panel;
        }
    }

    void Start()
    {
        // Every panel is still active here, so their sequences can find all of their controls.
        HTSequence.Instance.PopulateSequenceDictionary();
        foreach (UIPanel panel in panels.Values)
        {
            panel.gameObject.SetActive(false);
        }
        // Listening from Start lets the tutorial, which listens from Awake, take the first play.
        NotificationCenter.AddListener(HandleReadyToPlay, NotificationType.ReadyToPlay);
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveListener(HandleReadyToPlay, NotificationType.ReadyToPlay);
    }

    public void ChangePanel(HTSequenceId panelId)
    {
        ChangePanel(panelId, null);
    }

    public void ChangePanel(HTSequenceId panelId, object data)
    {
        CloseCurrentPanel();
        if (mainMenuOpen)
        {
            ClosePanel(HTSequenceId.MainMenuScreen);
        }
        UIPanel panel = panels[panelId];
        panel.data = data;
        mainMenuOpen = panelId == HTSequenceId.MainMenuScreen;
        currentPanelId = mainMenuOpen ? HTSequenceId.None : panelId;
        panel.Open();
    }

    public void ClosePanel(HTSequenceId panelId)
    {
        if (panels.ContainsKey(panelId))
        {
            panels[panelId].Close();
        }
    }

    public void CloseCurrentPanel()
    {
        if (currentPanelId != HTSequenceId.None)
        {
            ClosePanel(currentPanelId);
        }
    }

    public void OpenStartingPanel()
    {
        ChangePanel(HTSequenceId.MainMenuScreen);
    }

    void HandleReadyToPlay(Notification note)
    {
        if (currentPanelId == HTSequenceId.None)
        {
            ChangePanel(HTSequenceId.GamePlayScreen);
        }
    }
}
