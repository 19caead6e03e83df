/*
 * Lets the player invite Facebook friends and logs in first if needed; both the close button and a
 * finished request lead back to the continue screen.
 */
using UnityEngine;

public class FriendsRequestPanel : UIPanel {
	public tk2dUIItem btnClose;
	public tk2dUIItem btnSendRequest;
	
	public override void Open ()
	{
		btnClose.OnClick += HandleClickBtnClose;
		btnSendRequest.OnClick += HandleClickBtnSendRequest;
		base.Open ();
	}

	void HandleClickBtnClose ()
	{
		UIController.Instance.ChangePanel(HTSequenceId.ContinueScreen);
	}

	public override void Close ()
	{
		btnClose.OnClick -= HandleClickBtnClose;
		btnSendRequest.OnClick -= HandleClickBtnSendRequest;
		base.Close ();
	}

	void HandleClickBtnSendRequest ()
	{
		if (!FB.IsLoggedIn) {
			// If login fails the callback does nothing, so no request is sent and the panel stays
			// open.
			FacebookController.Instance.FBLogin((bool success)=>
            {
				if (success)
                {
					FacebookController.Instance.FriendRequest(AppRequestTypes.requests, (FBResult result)=>
                    {
   						UIController.Instance.ChangePanel(HTSequenceId.ContinueScreen);
   					});
                }
   			});
		}
		else
        {
			// When already logged in, the request is sent directly, and any result returns to the
			// continue screen.
			FacebookController.Instance.FriendRequest(AppRequestTypes.requests, (FBResult result)=>
   			{
   				UIController.Instance.ChangePanel(HTSequenceId.ContinueScreen);
   			});
		}
	}
}
