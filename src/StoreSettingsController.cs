/*
 * On Start, asks the store through StoreKitBinding for the product data of every name in the SKUs
 * enum. The answer arrives later through StoreKitManager's productListReceivedEvent, and is kept
 * both as the raw list and indexed by productIdentifier. Until then products is null and the
 * dictionary is empty, so readers must allow for both. StoreSettings holds the store amounts set
 * in the inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreSettingsController : MonoBehaviour
{
    private static StoreSettingsController _instance = null;

    public StoreSettings Settings = new StoreSettings();

    // Null until the store has answered the product request.
    public List<StoreKitProduct> products;
    public Dictionary<string, StoreKitProduct> productDictionary = new Dictionary<string, StoreKitProduct>();

    public static StoreSettingsController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(StoreSettingsController)) as StoreSettingsController;
                if (_instance == null)
                {
                    Debug.LogError("Could not locate a StoreSettingsController object in the scene.");
                }
            }
            return _instance;
        }
    }

    private void Start()
    {
        StoreKitManager.productListReceivedEvent += HandleProductListReceived;
        // Enum.GetNames gives the member names of SKUs, so each member name has to be the store's
        // product identifier.
        StoreKitBinding.requestProductData(Enum.GetNames(typeof(SKUs)));
    }

    private void OnDestroy()
    {
        StoreKitManager.productListReceivedEvent -= HandleProductListReceived;
    }

    private void HandleProductListReceived(List<StoreKitProduct> productList)
    {
        products = productList;
        // Each answer replaces the previous one entirely; a repeated identifier keeps the last
        // product in the list.
        productDictionary.Clear();
        foreach (var product in productList)
        {
            productDictionary[product.productIdentifier] = product;
        }
    }
}

[System.Serializable]
public class StoreSettings
{
    // Food cans a continue costs, and the cans each bundle (PurchaseBundleID) gives.
    public int LifeCost;
    public int CanFoodBundle1;
    public int CanFoodBundle2;
    public int CanFoodBundle3;
    public int CanFoodBundle4;
    public int CanFoodBundle5;
}
