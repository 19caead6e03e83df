using UnityEngine;

public class FacebookTest : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
       FB.Init( delegate() {
          // Login is requested only after init completes and when no session exists.
          if (!FB.IsLoggedIn)
          {
              FB.Login ("email,publish_actions,user_friends");     
          }
       });
    }
	
    // Update is called once per frame
    void Update () {
	
	}

}
