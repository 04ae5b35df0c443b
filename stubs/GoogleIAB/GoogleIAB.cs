// Stand-in for Prime31's Google Play billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo, Prime31.Utils), a billing service: init reports billing supported, the product
// query succeeds with no purchases, every purchase answers unpaid through purchaseFailedEvent,
// and consuming what is not owned fails.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePurchase
{
    public string productId;
    public override string ToString() => "<GooglePurchase> productId: " + productId;
}

public class GoogleSkuInfo
{
    public string productId;
    public string title;
    public string price;
    public override string ToString() => "<GoogleSkuInfo> productId: " + productId;
}

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, purchaseFailedEvent, consumePurchaseFailedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;

    internal static void Reset()
    {
        billingSupportedEvent = null;
        billingNotSupportedEvent = queryInventoryFailedEvent = purchaseFailedEvent = consumePurchaseFailedEvent = null;
        queryInventorySucceededEvent = null;
        purchaseCompleteAwaitingVerificationEvent = null;
        purchaseSucceededEvent = consumePurchaseSucceededEvent = null;
    }

    internal static void BillingSupported() => billingSupportedEvent?.Invoke();
    internal static void Inventory(List<GoogleSkuInfo> skus) => queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), skus);
    internal static void PurchaseFailed(string error) => purchaseFailedEvent?.Invoke(error);
    internal static void ConsumeFailed(string error) => consumePurchaseFailedEvent?.Invoke(error);
}

public static class GoogleIAB
{
    public static void init(string publicKey) => GoogleIABManager.BillingSupported();
    public static void queryInventory(string[] skus) =>
        GoogleIABManager.Inventory(skus.Select(s => new GoogleSkuInfo { productId = s, title = s, price = "" }).ToList());
    public static void purchaseProduct(string sku) => GoogleIABManager.PurchaseFailed("Purchase of " + sku + " was not paid");
    public static void consumeProduct(string sku) => GoogleIABManager.ConsumeFailed(sku + " is not owned");
}

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object o) => Debug.Log(o is System.Collections.IEnumerable e ? string.Join(", ", e.Cast<object>()) : o);
    }
}
