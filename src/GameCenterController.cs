/*
 * Debug GUI for the platform social API: authenticate the local user, show the all-time Game
 * Center leaderboard, and report a fixed score of 200, logging each result.
 */
using UnityEngine;

public class GameCenterController : MonoBehaviour {
    void OnGUI(){
        if (Button("Authenticate")){
            Social.localUser.Authenticate((bool result)=>{
                Debug.Log("GameCenter Login result " + result);
            });
        }

        if (Button("GameCenter Leaderboard"))
        {
            UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowLeaderboardUI(GameSettings.GAMECENTER_LEADERBOARD_ID, UnityEngine.SocialPlatforms.TimeScope.AllTime);
        }


        if (Button("Report Score"))
        {
            Social.ReportScore(200,GameSettings.GAMECENTER_LEADERBOARD_ID, (bool result) => {
                Debug.Log("GameCenter Report score " + result);
            });
        }
    }

    /// <summary>
    /// True only on the frame the button is clicked.
    /// </summary>
    bool Button(string text){
        return GUILayout.Button(text,GUILayout.Width(200),GUILayout.Height(60));
    }
}
