// Drives the host the way a user does: a scene, typed commands, and what the run printed.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    readonly StringWriter output = new StringWriter();

    public Play(string scene)
    {
        PlayerPrefs.DeleteAll();
        FB.Reset();
        StoreKitBinding.ResetForTest();
        Time.timeScale = 1;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Console.SetOut(output);
        Shell.Start(scene);
    }

    public string Output
    {
        get { return output.ToString(); }
    }

    // Runs the commands and returns what they printed.
    public string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var command in commands) Shell.Execute(command);
        return output.ToString().Substring(from);
    }

    // The scene's main menu, after the logo and the loading.
    public static Play MainMenu()
    {
        var play = new Play("LoadingScene");
        play.Do("wait 1");
        return play;
    }

    // A run started from the main menu, with the tutorial already seen.
    public static Play Run()
    {
        var play = MainMenu();
        PlayerPrefs.SetInt(GameSettings.FIRST_PLAY_KEY, 0);
        play.Do("tap btnPlay", "wait 3");
        return play;
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static void NoFault(string text)
    {
        Assert.DoesNotContain("Exception", text);
        Assert.DoesNotContain("Error:", text);
    }
}
