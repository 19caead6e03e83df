/*
 * Purchase panel that passes its data to each PurchaseBundleUIItem child on Open, and whose close
 * button returns to the panel named by that data.
 */
using UnityEngine;

public class BuyPanel : UIPanel {
	public tk2dUIItem btnClose;

	PurchaseBundleUIItem[] uiItems;

	#region override methods

	public override void Open ()
	{
		base.Open ();


		btnClose.OnClick += HandleBtnCloseOnClick;

		// The children are gathered on every Open, and Close closes the same set.
		uiItems = GetComponentsInChildren<PurchaseBundleUIItem>();

		foreach (var item in uiItems) {
			item.UpdateUI(data);
		}

	}
	void HandleBtnCloseOnClick ()
	{
		// data is cast to an HTSequenceId, so whoever opens this panel must pass the screen to
		// return to.
		UIController.Instance.ChangePanel((HTSequenceId)data);
	}

	public override void Close ()
	{
		base.Close ();

		btnClose.OnClick -= HandleBtnCloseOnClick;

		foreach (var item in uiItems) {
			item.Close();
		}
	}

	#endregion





		
}
