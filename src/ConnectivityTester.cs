/*
 * Reads the platform's reachability once a second and posts InternetConnectivityChange with the
 * new bool only when it differs from the previous reading. StartMonitoring stops any earlier loop
 * before it starts a new one, so only one poll runs at a time. Instance finds the scene's object
 * lazily and returns null, after an error log, if there is none.
 */
using System.Collections;
using UnityEngine;

public class ConnectivityTester : MonoBehaviour
{
    private static ConnectivityTester _instance = null;

    private bool monitoring;
    private bool lastState;

    public static bool HasInternet
    {
        // Any value other than NotReachable counts as having internet.
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    public static ConnectivityTester Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ConnectivityTester)) as ConnectivityTester;
                if (_instance == null)
                {
                    Debug.LogError("Could not locate a ConnectivityTester object in the scene.");
                }
            }
            return _instance;
        }
    }

    public void StartMonitoring()
    {
        StopMonitoring();
        monitoring = true;
        StartCoroutine(MonitorCoroutine());
    }

    public void StopMonitoring()
    {
        monitoring = false;
        StopAllCoroutines();
    }

    private IEnumerator MonitorCoroutine()
    {
        // The first reading is only stored and is never posted.
        lastState = HasInternet;
        while (monitoring)
        {
            yield return new WaitForSeconds(1);

            // Only a change is posted, not every check.
            var state = HasInternet;
            if (state != lastState)
            {
                lastState = state;
                NotificationCenter.Post(NotificationType.InternetConnectivityChange, state);
            }
        }
    }
}
