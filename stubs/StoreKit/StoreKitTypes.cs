// Stand-in for the StoreKit plug-in's product and transaction records.
public class StoreKitProduct
{
    public string productIdentifier;
    public string title;
    public string formattedPrice;
    public string price;
    public string currencyCode;
}

public class StoreKitTransaction
{
    public string productIdentifier;
    public int quantity;
}
