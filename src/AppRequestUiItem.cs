/*
 * One row of the request list: it holds its request and toggle, and loads the sender's Facebook
 * picture into its sprite.
 */
using UnityEngine;
using Soomla.Store;

public class AppRequestUiItem : MonoBehaviour {
	public tk2dSpriteFromTexture sprite;
	public FBAppRequest request;
	public tk2dUIToggleButton toggleButton;

	public void UpdateUI (FBAppRequest request)
	{
		// The request is stored before the picture fetch, so the toggle handler can read it while
		// the picture is still loading.
		this.request = request;

		FacebookController.Instance.GetFBPic(request.from.id, delegate(bool success, Texture2D texture) {
			// On failure the sprite keeps whatever it showed before.
			if(success){
				tk2dSpriteCollectionSize portraitSize = new tk2dSpriteCollectionSize();
				// With one pixel per meter, the sprite is built at one world unit per texture
				// pixel.
				portraitSize.pixelsPerMeter = 1f;
				sprite.spriteCollectionSize = portraitSize;
		    	
			    sprite.Create(portraitSize,texture,tk2dBaseSprite.Anchor.MiddleCenter);
			}
		});
	}





		
}
