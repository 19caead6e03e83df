using System.Collections;
using UnityEngine;

public class LogoSceneLoader : MonoBehaviour
{
    // Use this for initialization
    private System.Collections.IEnumerator Start()
    {
        // Hold the logo on screen for two seconds before loading the next scene.
        yield return new WaitForSeconds(2.0f);

        AsyncOperation async = Application.LoadLevelAsync("LoadingScene");
        yield return async;
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
