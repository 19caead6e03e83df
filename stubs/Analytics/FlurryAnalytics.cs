// Stand-in for the Flurry analytics plug-in: each call logs one line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAnalytics
{
    /// <summary>
    /// This stub only logs; Flurry's plug-in starts a session with the key, and its isTimed events
    /// are timed.
    /// </summary>
    public static void startSession(string apiKey)
    {
        Debug.Log("Flurry: startSession " + apiKey);
    }

    public static void logEvent(string eventName, bool isTimed)
    {
        Debug.Log("Flurry: logEvent " + eventName);
    }

    public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        Debug.Log("Flurry: logEvent " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}
