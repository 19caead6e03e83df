/*
 * Wraps the Facebook SDK calls the game uses (login, profile pictures, scores, wall posts and app
 * requests) and reports results through callbacks and NotificationCenter posts. Once Init finds an
 * existing session, or after a successful login, a coroutine asks for the player's app requests
 * every five seconds. Each reply is posted as two lists, gifts and asks. A generation counter ties
 * every reply to the poll that sent it, so after a stop or restart, late replies are dropped.
 * Instance finds the object lazily and returns null, after an error log, if there is none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

public class FacebookController : MonoBehaviour
{
    private static FacebookController _instance = null;

    private const float AppRequestPollInterval = 5f;

    private bool isInitialized;
    // Bumped on every start and stop, so an answer to an older poll is dropped.
    private int monitorGeneration;

    public static FacebookController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(FacebookController)) as FacebookController;
                if (_instance == null)
                {
                    Debug.LogError("Could not locate a FacebookController object in the scene.");
                }
            }
            return _instance;
        }
    }

    public bool IsFacebookReady
    {
        // This is false until Init's callback has run, even when the SDK already holds a session.
        get { return isInitialized && FB.IsLoggedIn; }
    }

    private void Start()
    {
        FB.Init(() =>
        {
            isInitialized = true;
            // A session kept from an earlier run starts monitoring at once.
            if (FB.IsLoggedIn)
            {
                StartMonitoringAppRequests();
            }
        });
    }

    public void FBLogin(Action<bool> callback)
    {
        FB.Login("email,publish_actions,user_friends", result =>
        {
            // Login counts as successful only with no error and a live session.
            var success = result.Error == null && FB.IsLoggedIn;
            if (success)
            {
                NotificationCenter.Post(NotificationType.LoggedInToFacebook);
                StartMonitoringAppRequests();
            }
            else
            {
                Debug.LogWarning("Facebook login failed: " + result.Error);
            }

            if (callback != null)
            {
                callback(success);
            }
        });
    }

    public void GetFBPic(string userId, Action<bool, Texture2D> callback)
    {
        FB.API("/" + userId + "/picture", HttpMethod.GET, result =>
        {
            var success = result.Error == null && result.Texture != null;
            // The callback is required here, and the texture passed is null whenever success is
            // false.
            callback(success, success ? result.Texture : null);
        });
    }

    public void StartMonitoringAppRequests()
    {
        // Stopping first increments monitorGeneration, and the new coroutine captures the new
        // value. For example, after a restart from 3 to 4, replies from poll 3 fail the check in
        // HandleAppRequests.
        StopMonitoringAppRequests();
        StartCoroutine(MonitorAppRequestsCoroutine(monitorGeneration));
    }

    public void StopMonitoringAppRequests()
    {
        monitorGeneration++;
        // This halts every coroutine on this component; the polling loop is the only one started
        // here.
        StopAllCoroutines();
    }

    private IEnumerator MonitorAppRequestsCoroutine(int generation)
    {
        while (true)
        {
            // The request goes out before the wait, so the first poll is immediate. The loop never
            // waits for a reply, so replies can arrive after the next request is sent.
            FB.API("/me/apprequests", HttpMethod.GET, result => HandleAppRequests(result, generation));
            yield return new WaitForSeconds(AppRequestPollInterval);
        }
    }

    private void HandleAppRequests(FBResult result, int generation)
    {
        if (generation != monitorGeneration)
            return;

        if (result.Error != null)
        {
            Debug.LogWarning("Facebook app requests: " + result.Error);
            return;
        }

        var wrapper = JsonConvert.DeserializeObject<FBAppRequestWrapper>(result.Text);
        var sends = new List<FBAppRequest>();
        var requests = new List<FBAppRequest>();
        foreach (var request in wrapper.data)
        {
            // Gifts from friends carry "sends"; everything else is a friend asking for cans.
            if (request.data == AppRequestTypes.sends.ToString())
            {
                sends.Add(request);
            }
            else
            {
                requests.Add(request);
            }
        }

        // Both lists are posted on every poll, empty ones too, so listeners always see the latest.
        NotificationCenter.Post(NotificationType.ReceivedAppSends, sends);
        NotificationCenter.Post(NotificationType.ReceivedAppRequest, requests);
    }

    public void DeleteAppRequest(string requestId, Action callback)
    {
        FB.API("/" + requestId, HttpMethod.DELETE, result =>
        {
            if (result.Error != null)
            {
                Debug.LogWarning("Could not delete app request " + requestId + ": " + result.Error);
            }
            // Called back either way, so callers counting deletions always finish.
            callback();
        });
    }

    public void PostGameScore(int score, Action<bool> callback)
    {
        // Without a session, the callback gets false at once and no request is made.
        if (!FB.IsLoggedIn)
        {
            callback(false);
            return;
        }

        var formData = new Dictionary<string, string>();
        // Invariant culture keeps the number's text the same on any device locale.
        formData["score"] = score.ToString(CultureInfo.InvariantCulture);
        FB.API("/me/scores", HttpMethod.POST, result =>
        {
            if (result.Error != null)
            {
                Debug.LogWarning("Could not post score: " + result.Error);
            }
            callback(result.Error == null);
        }, formData);
    }

    // Opens the friend selector (no recipients given); the type travels as the request's data.
    public void FriendRequest(AppRequestTypes type, Action<FBResult> callback)
    {
        var message = type == AppRequestTypes.sends
            ? "Here are some extra food cans for you!"
            : "Could you send me some food cans?";

        // The type's name becomes the request's data, which HandleAppRequests compares with
        // AppRequestTypes.sends.ToString() to sort gifts from asks.
        FB.AppRequest(message, null, null, null, null, type.ToString(), "Food cans", result => callback(result));
    }

    public void PostScoreOnWall(int score, Action<bool> callback)
    {
        FB.Feed("", "New best height", "I climbed " + score + "m.", "Can you beat that?", result =>
        {
            if (result.Error != null)
            {
                Debug.LogWarning("Could not post on the wall: " + result.Error);
            }
            callback(result.Error == null);
        });
    }
}
