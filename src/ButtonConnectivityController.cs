/*
 * Dims its button and disables its collider while there is no internet, and restores both when
 * connectivity returns. OnEnable reads ConnectivityTester.HasInternet for the current state, and
 * the InternetConnectivityChange notification updates it while the object exists.
 */
using UnityEngine;

public class ButtonConnectivityController : MonoBehaviour {

	#region Unity lifecycle

	void Awake () {
		NotificationCenter.AddListener(HandleConnectivityChange, NotificationType.InternetConnectivityChange);
	}

	void OnDestroy () {
		NotificationCenter.RemoveListener(HandleConnectivityChange, NotificationType.InternetConnectivityChange);
	}

	#endregion

	#region EventHandlers

	void HandleConnectivityChange (Notification note)
	{

		// The cast throws if the notification's data is not a bool.
		if ((bool)note.data == true) {
			Dim(gameObject, 1f);
			this.collider.enabled = true;
		} else {
			Dim(gameObject, 0.4f);
			// With the collider off, the dimmed button cannot be tapped.
			this.collider.enabled = false;
		}
	}

	#endregion

	/// <summary>
	/// Syncs with the current connectivity each time the button is enabled again, rather than
	/// relying only on notifications.
	/// </summary>
	void OnEnable () {
		if(!ConnectivityTester.HasInternet){
			Dim(gameObject, 0.4f);
			this.collider.enabled = false;
		}else{
			Dim(gameObject, 1f);
			this.collider.enabled = true;
		}
	}

	/// <summary>
	/// Changes only the alpha of the tk2d sprites and text meshes on the object and its children,
	/// for example 0.4 when offline and 1 when online. The RGB values are kept.
	/// </summary>
	public static void Dim(GameObject obj, float alpha){
		tk2dBaseSprite[] sprites = obj.GetComponentsInChildren<tk2dBaseSprite>();
		tk2dTextMesh[] mesh= obj.GetComponentsInChildren<tk2dTextMesh>();
		
		foreach (var btn in sprites)
		{
			btn.color = new Color(btn.color.r, btn.color.g, btn.color.b, alpha);
		}
		
		foreach (var item in mesh)
		{
			item.color= new Color(item.color.r, item.color.g, item.color.b, alpha);
		}
	}
}
