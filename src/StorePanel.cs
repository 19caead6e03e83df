/*
 * Store screen for the premium upgrade through StoreKit. Open shows the product's formatted price
 * on the buy button. Buy and Restore each subscribe to StoreKit events just before calling
 * StoreKit, and their handlers unsubscribe. A successful purchase or a restored transaction sets
 * the Premium key and returns to the main menu. A failed or cancelled purchase returns to the
 * premium screen.
 */
using UnityEngine;
using System.Collections;

public class StorePanel : UIPanel {
	public tk2dUIItem btnClose;
	public tk2dUIItem btnBuy;
	public tk2dUIItem btnRestorePremium;
	public StorePanel()
    {
    }

	public override void Open ()
	{
		base.Open ();
		btnClose.OnClick += HandleClickBtnClose;
		btnBuy.OnClick += HandleClickBtnBuy;
		btnRestorePremium.OnClick += HandleBtnRestoreClick;
		// The product is looked up by the SKU's enum name, so product data must be loaded before
		// this panel opens.
		StoreKitProduct storeKitProduct = StoreSettingsController.Instance.productDictionary[SKUs.spirefall_premium.ToString()];
		tk2dTextMesh buyLabelObj = btnBuy.GetComponentInChildren<tk2dTextMesh>();
		buyLabelObj.text = "BUY " + storeKitProduct.formattedPrice;
		buyLabelObj.Commit();
	}

    void HandleBtnRestoreClick ()
   {
       Debug.Log("Restoring");
       // Restored transactions arrive as purchaseSuccessfulEvent, so the handler for that event is
       // the one that grants premium. The finished and failed handlers only unsubscribe themselves
       // and log.
       StoreKitManager.restoreTransactionsFinishedEvent += HandlerestoreTransactionsFinishedEvent;
       StoreKitManager.restoreTransactionsFailedEvent += HandlerestoreTransactionsFailedEvent;
       StoreKitManager.purchaseSuccessfulEvent += HandleRestorepurchaseSuccessfulEvent;
       StoreKitBinding.restoreCompletedTransactions();
   }

   void HandlerestoreTransactionsFailedEvent (string obj)
   {
      StoreKitManager.restoreTransactionsFinishedEvent -= HandlerestoreTransactionsFinishedEvent;
      StoreKitManager.restoreTransactionsFailedEvent -= HandlerestoreTransactionsFailedEvent;
      Debug.Log("Restore Transactions Failed");
   }

   void HandlerestoreTransactionsFinishedEvent ()
   {
      StoreKitManager.restoreTransactionsFinishedEvent -= HandlerestoreTransactionsFinishedEvent;
      StoreKitManager.restoreTransactionsFailedEvent -= HandlerestoreTransactionsFailedEvent;
      Debug.Log("Restore Transactions Success");
   }

   void HandleRestorepurchaseSuccessfulEvent (StoreKitTransaction obj)
   {
       Debug.Log("Purchase Successful for" + obj.productIdentifier);
       StoreKitManager.purchaseSuccessfulEvent -= HandleRestorepurchaseSuccessfulEvent;
   		// Any restored transaction sets the key; the product identifier is only logged. Elsewhere
   		// only the key's presence is checked.
   		PlayerPrefs.SetString("Premium", string.Empty);
   		UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);
   }

	public override void Close ()
	{
		base.Close ();
		btnClose.OnClick -= HandleClickBtnClose;
		btnBuy.OnClick -= HandleClickBtnBuy;
		btnRestorePremium.OnClick -= HandleBtnRestoreClick;
	}

	void HandleClickBtnClose ()
	{
		UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);	
	}

	void HandleClickBtnBuy ()
	{
		Debug.Log("Purchasing");
		StoreKitManager.purchaseSuccessfulEvent += HandlepurchaseSuccessfulEvent;
		StoreKitManager.purchaseFailedEvent += HandlepurchaseFailedEvent;
		// A cancellation goes to the same handler as a failure.
		StoreKitManager.purchaseCancelledEvent += HandlepurchaseFailedEvent;
		// Requests a quantity of 1, then shows the purchasing wait screen until a StoreKit event
		// arrives.
		StoreKitBinding.purchaseProduct(SKUs.spirefall_premium.ToString(), 1);
        UIController.Instance.ChangePanel(HTSequenceId.PurchasingScreen, PurchaseScreenType.Purchasing);
	}

	IEnumerator SimulatePurchase ()
    {
		yield return new WaitForSeconds(2f);
		PlayerPrefs.SetString("Premium", string.Empty);
		UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);
	}

	void HandlepurchaseFailedEvent (string obj)
	{
        StoreKitManager.purchaseSuccessfulEvent -= HandlepurchaseSuccessfulEvent;
		StoreKitManager.purchaseFailedEvent -= HandlepurchaseFailedEvent;
		StoreKitManager.purchaseCancelledEvent -= HandlepurchaseFailedEvent;
		// All three handlers are removed so a later Buy does not register them twice.
		UIController.Instance.ChangePanel(HTSequenceId.PremiumScreen);
	}

	void HandlepurchaseSuccessfulEvent (StoreKitTransaction obj)
	{
		FlurryAnalytics.logEvent("Premium", false);
		// Records the purchase with the analytics and registration trackers before unsubscribing.
		Fiksu.UploadRegistration(Fiksu.FiksuRegistrationEvent.EVENT1);

		StoreKitManager.purchaseSuccessfulEvent -= HandlepurchaseSuccessfulEvent;
		StoreKitManager.purchaseFailedEvent -= HandlepurchaseFailedEvent;
		StoreKitManager.purchaseCancelledEvent -= HandlepurchaseFailedEvent;
		PlayerPrefs.SetString("Premium", string.Empty);
		UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);
	}
}
