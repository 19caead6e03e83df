// Drives the host the way a user does: a scene, typed commands, and what the run printed.
using System;
using System.IO;
using System.Linq;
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
        for (int button = 0; button < 3; button++) Input.SetMouseButton(button, false);
        Social.localUser = new UnityEngine.SocialPlatforms.LocalUser();
        // A new run of the program: listeners left by the last scene's open panels go too.
        NotificationCenter.Reset();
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

    // A run of a level made of these pieces, starting on the first.
    public static Play Level(params TowerObjectInfo[] pieces)
    {
        var play = MainMenu();
        PlayerPrefs.SetInt(GameSettings.FIRST_PLAY_KEY, 0);
        TowerBuilder.Instance.towerObjectInfos = pieces.OrderBy(p => p.position.y).ToList();
        PlayerController.instance.StartingPlatform.position = pieces[0].position;
        PlayerController.instance.StartingPlatform.rotation = pieces[0].rotation;
        play.Do("tap btnPlay", "wait 3");
        return play;
    }

    public static T Piece<T>(string prefab, float y, float yaw = 0) where T : TowerObjectInfo, new()
    {
        return new T { prefabName = prefab, position = new Vector3(0, y, 0), rotation = Quaternion.Euler(0, yaw, 0) };
    }

    public static TowerObjectInfo Piece(string prefab, float y, float yaw = 0)
    {
        return Piece<TowerObjectInfo>(prefab, y, yaw);
    }

    public static TowerObjectInfo Platform(float y, float yaw = 0)
    {
        return Piece<StationaryPlatformInfo>("StationaryPlatform", y, yaw);
    }

    // The spawned piece of the prefab nearest to the height.
    public static T At<T>(float y) where T : TowerObject
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().OrderBy(t => Mathf.Abs(t.transform.position.y - y)).First();
    }

    public static Transform Player
    {
        get { return PlayerController.instance.transform; }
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
