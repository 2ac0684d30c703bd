// Plain stand-in for the app store's billing service, which LakePurchase calls. Billing can't be
// had here, so it answers unpaid: a purchase is refused and a restore finds nothing. Only a test's
// own call (RecordPurchaseForTest, visible to the test assembly alone) makes it report a purchase.
using System;
using System.Collections.Generic;
using System.Linq;

public class StoreTransaction
{
    public string productIdentifier;
    public DateTime transactionDate;
}

public static class AppStore
{
    static readonly List<StoreTransaction> purchases = new List<StoreTransaction>();

    /// <summary>The products the store offers of those asked for: all of them.</summary>
    public static string[] RequestProductData(string[] productIdentifiers)
    {
        return productIdentifiers.ToArray();
    }

    public static void PurchaseProduct(string productIdentifier, Action<StoreTransaction> succeeded, Action<string> failed)
    {
        StoreTransaction purchase = purchases.LastOrDefault(p => p.productIdentifier == productIdentifier);
        if (purchase != null)
            succeeded(purchase);
        else
            failed("Payment not completed: " + productIdentifier);
    }

    public static void RestoreCompletedTransactions(Action<StoreTransaction> restored, Action finished)
    {
        foreach (StoreTransaction purchase in purchases.ToArray())
            restored(purchase);
        finished();
    }

    internal static void RecordPurchaseForTest(string productIdentifier, DateTime transactionDate)
    {
        purchases.Add(new StoreTransaction { productIdentifier = productIdentifier, transactionDate = transactionDate });
    }

    internal static void ClearForTest()
    {
        purchases.Clear();
    }
}
