/*
 * Shows a level-up popup as the score rises. Init subscribes HandleScoreUpdated to ScoreUpdated
 * notifications, which carry the new score as an int. The handler moves the private level counter
 * past every multiple of scorePerLevel that the score has reached, then writes the label and plays
 * the popup sequence. Reset unsubscribes and puts the counter back to 1, so Init has to run again
 * before the next game shows levels.
 */
using UnityEngine;

public class LevelNotificationController : MonoBehaviour
{
    private static LevelNotificationController _instance = null;

    public tk2dTextMesh levelText;
    public int scorePerLevel = 100;

    private int level = 1;

    public static LevelNotificationController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(LevelNotificationController)) as LevelNotificationController;
                if (_instance == null)
                {
                    Debug.LogError("Could not locate a LevelNotificationController object in the scene.");
                }
            }
            return _instance;
        }
    }

    public void Init()
    {
        // Init runs again on a respawn; removing first keeps a single subscription.
        NotificationCenter.RemoveListener(HandleScoreUpdated, NotificationType.ScoreUpdated);
        NotificationCenter.AddListener(HandleScoreUpdated, NotificationType.ScoreUpdated);
    }

    public void Reset()
    {
        NotificationCenter.RemoveListener(HandleScoreUpdated, NotificationType.ScoreUpdated);
        level = 1;
    }

    private void OnDestroy()
    {
        NotificationCenter.RemoveListener(HandleScoreUpdated, NotificationType.ScoreUpdated);
    }

    private void HandleScoreUpdated(Notification note)
    {
        var score = (int)note.data;
        // Level n is left once the score reaches n * scorePerLevel. With 100 per level, a score of
        // 250 at level 1 steps to 2 and then 3, and stops there because 250 < 300.
        if (score < level * scorePerLevel)
            return;

        // A jump over several levels shows only the last one reached.
        while (score >= level * scorePerLevel)
        {
            level++;
        }

        levelText.text = "LEVEL " + level;
        levelText.Commit();
        HTSequence.Instance.Play(HTSequenceId.LevelReachedPopup);
    }
}
