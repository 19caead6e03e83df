// Stand-in for the StoreKit plug-in's calls: a catalog set up by the host; purchases and restores
// answer about a second later, and purchases fail as unpaid unless a test approved them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class StoreKitBinding
{
    static readonly List<StoreKitProduct> catalog = new List<StoreKitProduct>();
    static readonly List<string> owned = new List<string>();
    static bool purchasesApproved;

    public static bool canMakePayments()
    {
        return true;
    }

    // The store's configuration, set up by the host: replaces the catalog.
    public static void SetCatalog(IEnumerable<StoreKitProduct> products)
    {
        catalog.Clear();
        catalog.AddRange(products);
    }

    public static void requestProductData(string[] productIdentifiers)
    {
        Engine.NextFrame(() =>
        {
            List<StoreKitProduct> products = catalog.Where(p => productIdentifiers.Contains(p.productIdentifier)).ToList();
            Debug.Log("StoreKit: " + products.Count + " products received");
            StoreKitManager.RaiseProductListReceived(products);
        });
    }

    public static void purchaseProduct(string productIdentifier, int quantity)
    {
        AfterRoundTrip(() =>
        {
            if (!catalog.Any(p => p.productIdentifier == productIdentifier))
            {
                Debug.Log("StoreKit: purchase of " + productIdentifier + " failed: unknown product");
                StoreKitManager.RaisePurchaseFailed("unknown product: " + productIdentifier);
            }
            else if (!purchasesApproved)
            {
                Debug.Log("StoreKit: purchase of " + productIdentifier + " failed: unpaid");
                StoreKitManager.RaisePurchaseFailed("unpaid");
            }
            else
            {
                Debug.Log("StoreKit: purchased " + quantity + " x " + productIdentifier);
                StoreKitManager.RaisePurchaseSuccessful(new StoreKitTransaction { productIdentifier = productIdentifier, quantity = quantity });
            }
        });
    }

    public static void restoreCompletedTransactions()
    {
        AfterRoundTrip(() =>
        {
            foreach (string productIdentifier in owned.ToArray())
            {
                Debug.Log("StoreKit: restored " + productIdentifier);
                StoreKitManager.RaisePurchaseSuccessful(new StoreKitTransaction { productIdentifier = productIdentifier, quantity = 1 });
            }
            Debug.Log("StoreKit: restore finished");
            StoreKitManager.RaiseRestoreTransactionsFinished();
        });
    }

    // A store's round trip: the answer comes about a second later, in unscaled time.
    static void AfterRoundTrip(System.Action answer)
    {
        float due = Time.realtimeSinceStartup + 1f;
        System.Action wait = null;
        wait = () =>
        {
            if (Time.realtimeSinceStartup >= due) answer();
            else Engine.NextFrame(wait);
        };
        Engine.NextFrame(wait);
    }

    // Test-only switches: neither the host nor the game calls them.
    public static void ApprovePurchasesForTest(bool approve)
    {
        purchasesApproved = approve;
    }

    public static void MarkOwnedForTest(string productIdentifier)
    {
        if (!owned.Contains(productIdentifier))
            owned.Add(productIdentifier);
    }

    // Clears the test switches; the catalog stays (SetCatalog replaces it).
    public static void ResetForTest()
    {
        purchasesApproved = false;
        owned.Clear();
    }
}
