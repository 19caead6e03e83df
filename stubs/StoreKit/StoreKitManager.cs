// Stand-in for the StoreKit plug-in's event hub: the store's answers arrive through these static events.
using System;
using System.Collections.Generic;

public static class StoreKitManager
{
    public static event Action<List<StoreKitProduct>> productListReceivedEvent;
    public static event Action<StoreKitTransaction> purchaseSuccessfulEvent;
    public static event Action<string> purchaseFailedEvent;
    /// <summary>
    /// Nothing here raises this event or restoreTransactionsFailedEvent, so neither ever fires,
    /// though the real plug-in sends both.
    /// </summary>
    public static event Action<string> purchaseCancelledEvent;
    public static event Action restoreTransactionsFinishedEvent;
    public static event Action<string> restoreTransactionsFailedEvent;

    internal static void RaiseProductListReceived(List<StoreKitProduct> products)
    {
        if (productListReceivedEvent != null)
            productListReceivedEvent(products);
    }

    internal static void RaisePurchaseSuccessful(StoreKitTransaction transaction)
    {
        if (purchaseSuccessfulEvent != null)
            purchaseSuccessfulEvent(transaction);
    }

    internal static void RaisePurchaseFailed(string error)
    {
        if (purchaseFailedEvent != null)
            purchaseFailedEvent(error);
    }

    internal static void RaiseRestoreTransactionsFinished()
    {
        if (restoreTransactionsFinishedEvent != null)
            restoreTransactionsFinishedEvent();
    }
}
