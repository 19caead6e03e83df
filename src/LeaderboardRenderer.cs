/*
 * Fetches the app's Facebook scores and writes them into fixed text-mesh rows, highest score
 * first. UpdateLeaderBoard only sends the request; HandleScores fills the rows when the reply
 * arrives. On an error it only logs, and the rows keep their old text.
 */
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class LeaderboardRenderer : MonoBehaviour
{
    private static LeaderboardRenderer _instance = null;

    // One row each, top row first.
    public tk2dTextMesh[] names;
    public tk2dTextMesh[] scores;

    public static LeaderboardRenderer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(LeaderboardRenderer)) as LeaderboardRenderer;
                if (_instance == null)
                {
                    Debug.LogError("Could not locate a LeaderboardRenderer object in the scene.");
                }
            }
            return _instance;
        }
    }

    public void UpdateLeaderBoard()
    {
        FB.API("/app/scores", HttpMethod.GET, HandleScores);
    }

    private void HandleScores(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogWarning("Leaderboard: " + result.Error);
            return;
        }

        var wrapper = JsonConvert.DeserializeObject<FBScoreWrapper>(result.Text);
        // Ties keep the reply's order, because OrderByDescending is a stable sort.
        var entries = wrapper.data.OrderByDescending(s => s.score).ToArray();

        // Rows beyond the entries are cleared.
        for (var i = 0; i < names.Length; i++)
        {
            var hasEntry = i < entries.Length;
            names[i].text = hasEntry ? entries[i].user.name : "";
            scores[i].text = hasEntry ? entries[i].score.ToString() : "";
            names[i].Commit();
            scores[i].Commit();
        }
    }
}
