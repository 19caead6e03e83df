using System;
using UnityEngine;

public class TwitterController : MonoBehaviour
{
    private static TwitterController _instance = null;

    public static TwitterController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(TwitterController)) as TwitterController;
                if (_instance == null)
                {
                    Debug.LogError("Could not locate a TwitterController object in the scene.");
                }
            }
            return _instance;
        }
    }

    // Shows the loading screen, then hands the tweet to the browser; the caller hides the loading
    // screen in the callback.
    public void PostScore(int score, Action<bool> callback)
    {
        HTSequence.Instance.Play(HTSequenceId.LoadingScreen, false, 1, () =>
        {
            var text = "I climbed " + score + "m. Can you beat that?";
            Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(text));
            callback(true);
        });
    }
}
