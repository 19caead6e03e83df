/*
 * Draws one 200 by 90 Login button that calls FBLogin with null.
 */
using UnityEngine;

public class FBTest : MonoBehaviour {

    void OnGUI()
    {
        if (GUILayout.Button("Login",GUILayout.Width(200),GUILayout.Height(90))){
            FacebookController.Instance.FBLogin(null);
        }
    }

}
