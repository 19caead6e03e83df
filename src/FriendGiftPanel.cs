/*
 * Shows gifts that friends sent through Facebook app requests and converts them into food cans. A
 * ReceivedAppSends notification stores the request list and, when no panel is open, opens this
 * screen and stops request monitoring. Open shows the gift total. Accept credits the cans, returns
 * to the main menu and deletes each request, and monitoring resumes once every deletion has called
 * back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FriendGiftPanel : UIPanel {

	public tk2dTextMesh giftCounterTxt;
	public tk2dUIItem btnAccept;
	private List<FBAppRequest> requests;
	/// <summary>
	/// Deletions still waiting for their callback; set to the request count when Accept is pressed.
	/// </summary>
	private int requestsForDeletion;

	protected override void Awake ()
	{
		NotificationCenter.AddListener(HandleReceivedAppSends, NotificationType.ReceivedAppSends);		
		base.Awake ();
	}

	void HandleBtnAcceptClick ()
	{
		Debug.Log("Pressed BtnAccept");
		// Each request is worth GIFTSIZE cans, so three requests with a GIFTSIZE of 5 add 15.
		FoodCanController.Instance.CanCount += requests.Count*GameSettings.GIFTSIZE;
		requestsForDeletion = requests.Count;
		UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);
		foreach (FBAppRequest request in requests) {
			FacebookController.Instance.DeleteAppRequest(request.id, OnDeletedAppRequest);	
		}
	}

	private void OnDeletedAppRequest()
	{
		requestsForDeletion--;
		// Clamped at zero so extra callbacks cannot push the count below zero; monitoring restarts
		// only when the last deletion reports back.
		if (requestsForDeletion <= 0) {
			requestsForDeletion = 0;
			Debug.Log("Deleted All sent requests "+requests.Count);
			FacebookController.Instance.StartMonitoringAppRequests();
		}
	}

	private void OnDestroy ()
	{
		NotificationCenter.RemoveListener(HandleReceivedAppSends, NotificationType.ReceivedAppSends);
	}
	
	public override void Open ()
	{
		btnAccept.OnClick += HandleBtnAcceptClick;
		base.Open ();
		// Open reads requests, so a ReceivedAppSends notification must have arrived before this
		// panel opens.
		giftCounterTxt.text = (requests.Count*GameSettings.GIFTSIZE).ToString();
		giftCounterTxt.Commit();
	}

	public override void Close ()
	{
		btnAccept.OnClick -= HandleBtnAcceptClick;
		base.Close ();
	}

	void HandleReceivedAppSends (Notification note)
	{
		// The field is overwritten on every notification, even when the screen is not opened.
		requests = (List<FBAppRequest>) note.data;
		if (requests.Count > 0 && UIController.Instance.currentPanelId == HTSequenceId.None) {
			Debug.Log("Received Gifts"+requests.Count);
			UIController.Instance.ChangePanel(HTSequenceId.FriendGiftScreen);
			FacebookController.Instance.StopMonitoringAppRequests();
		}
	}
}
