/*
 * Sells a food-can bundle through StoreKit and credits it on success. UpdateUI shows the bundle's
 * quantity and localized price and hooks the button. A click subscribes to the purchase outcome
 * events, buys one unit and shows the purchasing screen. Success logs analytics, adds the quantity
 * to the can count and returns to the buy screen; failure or cancellation only returns there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class PurchaseBundleUIItem : MonoBehaviour
{
    public tk2dTextMesh txtCost;
    public tk2dTextMesh txtQuantity;
    public SKUs bundleID;//this id is same as iap id.
    public float price;
    public tk2dUIItem uiItem;

    [HideInInspector]
    public int quantity;
    /// <summary>
    /// Set by UpdateUI and unboxed as an int to choose the screen passed when returning to the buy
    /// screen, so it must hold a boxed int-compatible value or that cast throws.
    /// </summary>
    private object data;
    public Fiksu.FiksuPurchaseEvent fiksuPurchaseEvent;

    public void UpdateUI(object data)
    {
        this.data = data;

        // A bundleID outside tier1 to tier5 leaves quantity at its previous value, 0 on first use.
        switch (bundleID)
        {
            case SKUs.tier1:
                quantity = StoreSettingsController.Instance.Settings.CanFoodBundle1;
                break;

            case SKUs.tier2:
                quantity = StoreSettingsController.Instance.Settings.CanFoodBundle2;
                break;

            case SKUs.tier3:
                quantity = StoreSettingsController.Instance.Settings.CanFoodBundle3;
                break;

            case SKUs.tier4:
                quantity = StoreSettingsController.Instance.Settings.CanFoodBundle4;
                break;

            case SKUs.tier5:
                quantity = StoreSettingsController.Instance.Settings.CanFoodBundle5;
                break;
        }

        txtQuantity.text = "+" + quantity;
        txtQuantity.Commit();

        // Close removes this handler, so each UpdateUI should be matched by a Close or a click
        // runs the handler more than once.
        uiItem.OnClick += HandleOnClick;

        StoreKitProduct product = StoreSettingsController.Instance.productDictionary[bundleID.ToString()];
        txtCost.text = product.formattedPrice;
        txtCost.Commit();
    }

    private void HandleOnClick()
    {
        // Subscribing before the purchase starts means an outcome raised right away is not missed;
        // cancellation shares the failure handler.
        StoreKitManager.purchaseSuccessfulEvent += HandlepurchaseSuccessfulEvent;
        StoreKitManager.purchaseFailedEvent += HandlepurchaseFailedEvent;
        StoreKitManager.purchaseCancelledEvent += HandlepurchaseFailedEvent;

        StoreKitBinding.purchaseProduct(bundleID.ToString(), 1);

        UIController.Instance.ChangePanel(HTSequenceId.PurchasingScreen, PurchaseScreenType.Purchasing);
    }

    private IEnumerator FakePurchaseCoroutine()
    {
        Debug.Log("Faking Purchase " + Time.timeScale);
        yield return new WaitForSeconds(3f);
        Debug.Log("Complete");
        UIController.Instance.ChangePanel(HTSequenceId.BuyScreen, (HTSequenceId)(int)data);
    }

    public void Close()
    {
        uiItem.OnClick -= HandleOnClick;
    }


    void HandlepurchaseFailedEvent(string obj)
    {
        StoreKitManager.purchaseSuccessfulEvent -= HandlepurchaseSuccessfulEvent;
        StoreKitManager.purchaseFailedEvent -= HandlepurchaseFailedEvent;
        StoreKitManager.purchaseCancelledEvent -= HandlepurchaseFailedEvent;

        UIController.Instance.ChangePanel(HTSequenceId.BuyScreen, (HTSequenceId)(int)data);

    }

    void HandlepurchaseSuccessfulEvent(StoreKitTransaction obj)
    {
        StoreKitProduct product = StoreSettingsController.Instance.productDictionary[bundleID.ToString()];
        // float.Parse reads the price string with the current culture and throws on a non-numeric
        // value.
        Fiksu.UploadPurchase(fiksuPurchaseEvent, (double)float.Parse( product.price), product.currencyCode);
        Debug.Log("fiksu event"+fiksuPurchaseEvent.ToString()+ "   "+ product.price + "   " + product.currencyCode);
        Dictionary<string, string> FlurryParams = new Dictionary<string, string>();
        FlurryParams.Add("type", product.productIdentifier);
        FlurryAnalytics.logEventWithParameters("InApp Purchase", FlurryParams, false);
        // Unsubscribing all three keeps a later purchase from reaching this item again.
        StoreKitManager.purchaseSuccessfulEvent -= HandlepurchaseSuccessfulEvent;
        StoreKitManager.purchaseFailedEvent -= HandlepurchaseFailedEvent;
        StoreKitManager.purchaseCancelledEvent -= HandlepurchaseFailedEvent;
        FoodCanController.Instance.CanCount += quantity;
        UIController.Instance.ChangePanel(HTSequenceId.BuyScreen, (HTSequenceId)(int)data);
    }

}
