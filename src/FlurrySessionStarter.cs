/*
 * Starts a Flurry analytics session with uniqueKey when the object starts.
 */
using UnityEngine;

public class FlurrySessionStarter : MonoBehaviour {
	public string uniqueKey = "YOUR_FLURRY_API_KEY";

	void Start() {
		FlurryAnalytics.startSession(uniqueKey);
	}
}
