// Stand-in for the Prime31 Google Play billing plug-in. It answers unpaid: only a test's own call
// (approved, owned, supported, visible to the tests alone) pays for a purchase or owns a product.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public class GooglePurchase
{
    public string productId;

    public override string ToString()
    {
        return "GooglePurchase: " + productId;
    }
}

public class GoogleSkuInfo
{
    public string productId;

    public override string ToString()
    {
        return "GoogleSkuInfo: " + productId;
    }
}

public static class GoogleIABManager
{
    public static Action billingSupportedEvent;
    public static Action<string> billingNotSupportedEvent;
    public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static Action<GooglePurchase> purchaseSucceededEvent;
    public static Action<string> purchaseFailedEvent;
    public static Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static Action<string> consumePurchaseFailedEvent;
}

public static class GoogleIAB
{
    internal static bool supported = true, approved;
    internal static readonly HashSet<string> owned = new HashSet<string>();

    /// <summary>
    /// The key is ignored and the answer fires inside this call; the Prime31 plug-in uses the key
    /// and answers later, by message from Android.
    /// </summary>
    public static void init(string publicKey)
    {
        if (supported)
            GoogleIABManager.billingSupportedEvent?.Invoke();
        else
            GoogleIABManager.billingNotSupportedEvent?.Invoke("Billing is not supported on this device");
    }

    public static void queryInventory(string[] skus)
    {
        GoogleIABManager.queryInventorySucceededEvent?.Invoke(
            skus.Where(owned.Contains).Select(sku => new GooglePurchase { productId = sku }).ToList(),
            skus.Select(sku => new GoogleSkuInfo { productId = sku }).ToList());
    }

    public static void purchaseProduct(string sku)
    {
        if (owned.Contains(sku))
            GoogleIABManager.purchaseFailedEvent?.Invoke("Item Already Owned: " + sku);
        else if (!approved)
            GoogleIABManager.purchaseFailedEvent?.Invoke("Purchase of " + sku + " was not paid");
        else
        {
            owned.Add(sku);
            GoogleIABManager.purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
        }
    }

    public static void consumeProduct(string sku)
    {
        if (owned.Remove(sku))
            GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
        else
            GoogleIABManager.consumePurchaseFailedEvent?.Invoke(sku + " is not owned");
    }
}

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj)
        {
            Debug.Log(obj is IEnumerable items ? string.Join(", ", items.Cast<object>()) : obj);
        }
    }
}
