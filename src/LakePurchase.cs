/*
 * Sells lakes, packages and subscriptions through AppStore and records what was bought. Buying and
 * restoring both end in PurchaseCompleted, which matches the transaction's product id against
 * every subscription type, then every available package, then every lake. The free period and the
 * subscription are stored as UTC tick strings under their own keys, and every period property
 * reads them back through StoredDate. Product ids are built from lake and package ids, so
 * InitPurchases needs LakeManager's lakes loaded first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// In-app purchases over the app store: single lakes, packages and subscriptions, and the free
/// period a club code gives. What was bought is kept in SecuredPlayerPrefs, so it holds across
/// restarts.
/// </summary>
public class LakePurchase : MonoBehaviour
{
    public const int FreePeriodDays = 30;

    /// <summary>
    /// The package products registered in the store; InitPurchases adds one per lake and one per
    /// subscription type.
    /// </summary>
    public string[] productIdentifiers;

    int restoredCount;

    public bool isOnFreePeriod
    {
        get { return StoredDate("free-period-end") > DateTime.UtcNow; }
    }

    public int daysLeftOnPeriod
    {
        // Rounds up partial days, so 29.2 days left shows as 30. A period that has ended, or was
        // never stored, gives a negative span and is clamped to 0.
        get { return Math.Max(0, (int)Math.Ceiling((StoredDate("free-period-end") - DateTime.UtcNow).TotalDays)); }
    }

    public bool hasPurchasedSubscription
    {
        get { return SecuredPlayerPrefs.HasKey("subscription-expiry"); }
    }

    public bool hasExpiredSubscription
    {
        // With no expiry stored, StoredDate gives DateTime.MinValue, so a subscription never
        // bought also counts as expired.
        get { return StoredDate("subscription-expiry") <= DateTime.UtcNow; }
    }

    public global::BuySubscription.SubscriptionType purchasedSubscriptionType
    {
        // Falls back to MonthX1 when no type has been stored.
        get { return (global::BuySubscription.SubscriptionType)Enum.Parse(typeof(global::BuySubscription.SubscriptionType), SecuredPlayerPrefs.GetString("subscription-type", "MonthX1")); }
    }

    /// <summary>
    /// An active free period or an unexpired subscription: every lake is open.
    /// </summary>
    public bool hasPeriodPurchase
    {
        get { return isOnFreePeriod || (hasPurchasedSubscription && !hasExpiredSubscription); }
    }

    static DateTime StoredDate(string key)
    {
        long ticks;
        // A missing or unparsable value gives DateTime.MinValue, which is earlier than any real
        // date, so the checks above read it as "none".
        if (long.TryParse(SecuredPlayerPrefs.GetString(key, string.Empty), out ticks))
            return new DateTime(ticks, DateTimeKind.Utc);
        return DateTime.MinValue;
    }

    static void StoreDate(string key, DateTime date)
    {
        SecuredPlayerPrefs.SetString(key, date.Ticks.ToString());
        // Saved at once, so the date is kept even if the app stops before its next save.
        SecuredPlayerPrefs.Save();
    }

    /// <summary>
    /// In LakeManager.LakeToProductString's pattern: the id padded to three digits.
    /// </summary>
    public string PackageToProductString(LakePackageResponse package)
    {
        // For example, id 7 gives "lakemap.package.dk.007". Ids above 999 keep all their digits.
        return "lakemap.package.dk." + package.id.ToString("000");
    }

    string LakeToProductString(Lake lake)
    {
        return LakeManager.Instance.LakeToProductString(new ShortLakeResponse { id = lake.Id });
    }

    string SubscriptionToProductString(global::BuySubscription.SubscriptionType type)
    {
        // For example, MonthX3 gives "lakemap.subscription.monthx3".
        return "lakemap.subscription." + type.ToString().ToLower();
    }

    static int SubscriptionMonths(global::BuySubscription.SubscriptionType type)
    {
        switch (type)
        {
            case global::BuySubscription.SubscriptionType.MonthX3:
                return 3;
            case global::BuySubscription.SubscriptionType.MonthX6:
                return 6;
            case global::BuySubscription.SubscriptionType.Year:
                return 12;
            default:
                // MonthX1 and any other type count as one month.
                return 1;
        }
    }

    /// <summary>
    /// Asks the store for the products: the packages, one per lake and one per subscription type.
    /// </summary>
    public IEnumerator InitPurchases()
    {
        List<string> products = new List<string>(productIdentifiers);
        foreach (Lake lake in LakeManager.Instance.Lakes)
            products.Add(LakeToProductString(lake));
        foreach (global::BuySubscription.SubscriptionType type in Enum.GetValues(typeof(global::BuySubscription.SubscriptionType)))
            products.Add(SubscriptionToProductString(type));
        // Distinct drops ids listed twice, for example a lake product that is already in the
        // inspector list. The store's answer then replaces productIdentifiers. Lakes loaded after
        // this call are not in the request.
        productIdentifiers = AppStore.RequestProductData(products.Distinct().ToArray());
        yield return null;
    }

    public void BuySubscription(global::BuySubscription.SubscriptionType type)
    {
        AppStore.PurchaseProduct(SubscriptionToProductString(type), PurchaseCompleted, PurchaseFailed);
    }

    public void PurchasePackage(LakePackageResponse package)
    {
        AppStore.PurchaseProduct(PackageToProductString(package), PurchaseCompleted, PurchaseFailed);
    }

    public void RequestCompletedTransactions()
    {
        // Reset first so that RestoreFinished counts only this restore's transactions.
        restoredCount = 0;
        AppStore.RestoreCompletedTransactions(TransactionRestored, RestoreFinished);
    }

    public void GetFreePeriodFromCode()
    {
        // Overwrites any earlier end date, even a later one, with now plus 30 days.
        StoreDate("free-period-end", DateTime.UtcNow.AddDays(FreePeriodDays));
    }

    /// <summary>
    /// A subscription is kept with its expiry; a package or a lake marks its lakes bought.
    /// </summary>
    void PurchaseCompleted(StoreTransaction transaction)
    {
        foreach (global::BuySubscription.SubscriptionType type in Enum.GetValues(typeof(global::BuySubscription.SubscriptionType)))
        {
            if (transaction.productIdentifier == SubscriptionToProductString(type))
            {
                // The expiry counts from the transaction's date, not from today. A year bought on
                // 1 March runs to the next 1 March.
                DateTime expiry = transaction.transactionDate.AddMonths(SubscriptionMonths(type));
                // Keeps the latest expiry, so a restored older or shorter subscription never
                // shortens the one on record.
                if (expiry > StoredDate("subscription-expiry"))
                {
                    SecuredPlayerPrefs.SetString("subscription-type", type.ToString());
                    StoreDate("subscription-expiry", expiry);
                }
                // A subscription id matches no package or lake, so the search stops here.
                return;
            }
        }
        foreach (LakePackageResponse package in LakeManager.Instance.AvailablePackages)
        {
            if (transaction.productIdentifier == PackageToProductString(package))
            {
                foreach (LakeIdReponse lakeId in package.lakes)
                    foreach (Lake lake in LakeManager.Instance.Lakes)
                        if (lake.Id == lakeId.id)
                            lake.BuyLake();
            }
        }
        // This runs even after a package matched, so one transaction can go through both loops.
        foreach (Lake lake in LakeManager.Instance.Lakes)
        {
            if (transaction.productIdentifier == LakeToProductString(lake))
                lake.BuyLake();
        }
    }

    void PurchaseFailed(string error)
    {
        Debug.Log(error);
        PopUpBuilder.get.DisplayPopUp("purchase_failed_header", "purchase_failed_info");
    }

    void TransactionRestored(StoreTransaction transaction)
    {
        restoredCount++;
        // A restored transaction is applied exactly like a new purchase.
        PurchaseCompleted(transaction);
    }

    void RestoreFinished()
    {
        PopUpBuilder.get.DisplayPopUp("restore_header", restoredCount == 0 ? "restore_nothing_info" : "restore_done_info");
    }
}
