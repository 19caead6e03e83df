/*
 * Holds the current score. Setting Score posts ScoreUpdated with the new value; when the value
 * beats the best stored in PlayerPrefs, it also saves it and posts NewHighScore.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
    private static ScoreController _instance = null;

    private int score;

    public static ScoreController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ScoreController)) as ScoreController;
                if (_instance == null)
                {
                    Debug.LogError("Could not locate a ScoreController object in the scene.");
                }
            }
            return _instance;
        }
    }

    public int Score
    {
        get { return score; }
        set
        {
            score = value;
            NotificationCenter.Post(NotificationType.ScoreUpdated, score);

            // GetTopScore reads PlayerPrefs on every set. A score equal to the best is not a new
            // high score, and with no saved key the best counts as 0, so any positive first score
            // is saved.
            if (score > GetTopScore())
            {
                // The best score is kept across sessions; ScorePanel shows it.
                PlayerPrefs.SetInt(GameSettings.SCORE_KEY, score);
                NotificationCenter.Post(NotificationType.NewHighScore, score);
            }
        }
    }

    public int GetTopScore()
    {
        return PlayerPrefs.GetInt(GameSettings.SCORE_KEY, 0);
    }
}
