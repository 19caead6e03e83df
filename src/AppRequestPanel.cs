/*
 * Shows received Facebook app requests as a scrollable list of toggle rows and sends a request
 * back to the sender of each row the player selects. Requests arrive through the
 * ReceivedAppRequest notification and are stored in requests. Open stops request monitoring,
 * builds one row per request and hooks the buttons, and Close destroys the rows and unhooks the
 * buttons. Toggling a row adds its request to selectedRequests or removes it. After a successful
 * send, each selected request is deleted through FacebookController and removed from requests, and
 * OnDeletedAppRequest counts the deletions down before monitoring restarts.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppRequestPanel : UIPanel {
	public tk2dUIItem btnClose;
	public tk2dUIItem btnCheckAll;
	public tk2dUIItem btnSend;
	public Transform contentPivot;
	public AppRequestUiItem uiItemPrefab;
	public tk2dUIScrollableArea scrollArea;
	public List<AppRequestUiItem> items = new List<AppRequestUiItem>();
	public List<FBAppRequest> selectedRequests = new List<FBAppRequest>();
	public List<FBAppRequest> requests;
	public float spacing= 100;
	/// <summary>
	/// Number of delete calls that have not yet reported back. The send callback sets it and
	/// OnDeletedAppRequest decrements it.
	/// </summary>
	private int requestsForDeletion;


	protected override void Awake ()
	{
		base.Awake ();

		// The listener is added once in Awake and removed only in OnDestroy, so requests are
		// stored whether or not the panel is open.
		NotificationCenter.AddListener(HandleReceivedAppRequests, NotificationType.ReceivedAppRequest);
	
	}

	void OnDestroy () {
		NotificationCenter.RemoveListener(HandleReceivedAppRequests, NotificationType.ReceivedAppRequest);
	}
	
	#region Event Handlers
	void HandleReceivedAppRequests (Notification note)
	{
		// Replaces the whole list with the notification's list. The cast throws if data is not a
		// List<FBAppRequest>, and the send callback later removes entries from this same list.
		requests = (List<FBAppRequest>)note.data;

		Debug.Log ("Received app request " + requests.Count);
	}

	#endregion
	void CreateRequestItems(){
		if(requests == null)
			return;
		float yPos = 0;
		// Content length is the row count times spacing. For example, 3 requests at spacing 100
		// give 300, with rows placed at y 0, 100 and 200.
		scrollArea.ContentLength = Mathf.Abs(requests.Count * spacing);
		for (int i = 0; i < requests.Count; i++) {
			AppRequestUiItem item = GameObject.Instantiate(uiItemPrefab) as AppRequestUiItem;
			item.transform.parent = contentPivot;
			item.transform.localPosition = new Vector3(0f, yPos, -1f);
		    item.transform.localScale = Vector3.one;
			
			items.Add (item);

			// Each row's toggle reports to HandleOnToggle. Close destroys the rows along with
			// their toggles.
			item.toggleButton.OnToggle += HandleOnToggle;
			item.UpdateUI(requests[i]);
			yPos += spacing;

		}
	}



	void HandleOnToggle (tk2dUIToggleButton obj)
	{
		// The row is found by walking up from the toggle, and its request was set by UpdateUI.
		AppRequestUiItem item = obj.GetComponentInParent<AppRequestUiItem>();

		if(obj.IsOn){
			// The Contains checks keep selectedRequests free of duplicates, even if a toggle
			// reports the same state twice.
			if(!selectedRequests.Contains(item.request)){
				selectedRequests.Add(item.request);
			}
		}else{
			if(selectedRequests.Contains(item.request)){
				selectedRequests.Remove(item.request);
			}
		}
	}

	public int GetRequestCount(){
		if(requests != null)
			return requests.Count;

		// Returns -1 when no notification has arrived yet, which tells it apart from an empty
		// list's 0.
		return -1;
	}

	public override void Open ()
	{
		FacebookController.Instance.StopMonitoringAppRequests();

		// The selection is cleared because rows are rebuilt on every Open. The three handlers
		// added below are removed in Close, so each Open needs a matching Close or the handlers
		// would run twice.
		selectedRequests.Clear();
		CreateRequestItems();
		btnCheckAll.OnClick += HandleBtnCheckAllClick;
		btnSend.OnClick += HandleBtnSendClick;
		btnClose.OnClick += HandleBtnCloseClick;

		base.Open ();
	}

	void HandleBtnCloseClick ()
	{
		FacebookController.Instance.StartMonitoringAppRequests();

		UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);
	}

	void HandleBtnSendClick ()
	{
		if(selectedRequests == null || selectedRequests.Count == 0)
			return;

		var toIds = new List<string>();
		foreach (var request in selectedRequests) {
			// The reply goes to the sender of each selected request. Two requests from the same
			// sender put that id in the list twice.
			toIds.Add(request.from.id);
		}

		// The panel changes before the send result arrives, so the callback below runs after the
		// rows have been closed.
		UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);

		FB.AppRequest("Some Extra Food Cans",
	              toIds.ToArray(),
	              null,
	              null, 
	              50,
	              AppRequestTypes.sends.ToString(),
	              "title",
	              delegate(FBResult result) { 
			// A failed send deletes nothing; monitoring, stopped by Open, starts again.
			if(result.Error != null){
				Debug.LogWarning("Could not send app request: " + result.Error);
				FacebookController.Instance.StartMonitoringAppRequests();
				return;
			}
			// Set to the number of deletions started below, before any of them can report back.
			requestsForDeletion = selectedRequests.Count;
			foreach (var item in selectedRequests) {
				FacebookController.Instance.DeleteAppRequest(item.id, OnDeletedAppRequest);
				int index = -1;
				// Finds the position of the request with the same id, keeping the last match, so
				// it can be removed from requests.
				for (int i = 0; i < requests.Count; i++) {
					var request = requests[i];
					if(request.id == item.id){
						index = i;
					}
				}

				if(index >= 0 && index < requests.Count){
					requests.RemoveAt(index);
				}
			}

			Debug.Log("Requests present: " + requests.Count);
		});
	}

	void OnDeletedAppRequest(){
		requestsForDeletion--;
		// Monitoring restarts only after every deletion has reported. The counter is reset to 0 so
		// extra callbacks cannot push it negative.
		if(requestsForDeletion <= 0){
			requestsForDeletion = 0;
			Debug.Log("Deleted All sent requests " + requests.Count);
			FacebookController.Instance.StartMonitoringAppRequests();
		}
	}

	void HandleBtnCheckAllClick ()
	{
		Debug.Log("CheckAll");
		foreach (var item in items) {
			// Turns on every row's toggle. The selection itself is kept only through
			// HandleOnToggle.
			item.toggleButton.IsOn = true;
		}
	}

	public override void Close ()
	{
		// The rows are destroyed and the list is cleared so the next Open rebuilds them from
		// requests.
		foreach (var item in items) {
			Destroy(item.gameObject);
		}
		items.Clear();

		btnCheckAll.OnClick -= HandleBtnCheckAllClick;
		btnSend.OnClick -= HandleBtnSendClick;
		btnClose.OnClick -= HandleBtnCloseClick;
		base.Close ();
	}







		
}
