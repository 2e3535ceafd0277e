// Stand-in for Simple IAP System (SIS). DBManager keeps the in-game currency and the record of
// paid purchases in PlayerPrefs. IAPManager is the billing stand-in: there is no store here, so
// every purchase answers unpaid; only a test's own call completes one.
using System;
using UnityEngine;

namespace SIS
{
    public static class DBManager
    {
        public static int GetFunds(string currency) => PlayerPrefs.GetInt("SIS.funds." + currency);
        public static void SetFunds(string currency, int value) => PlayerPrefs.SetInt("SIS.funds." + currency, value);
        public static bool isPurchased(string productId) => PlayerPrefs.GetInt("SIS.purchased." + productId) == 1;
    }

    public static class IAPManager
    {
        public static event Action<string> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;

        public static void PurchaseProduct(string productId)
            => purchaseFailedEvent?.Invoke("Purchase of " + productId + " failed: there is no store here, so nothing was paid.");

        /// <summary>For tests alone: completes the purchase as a paid store would.</summary>
        internal static void CompletePurchaseForTest(string productId)
        {
            PlayerPrefs.SetInt("SIS.purchased." + productId, 1);
            purchaseSucceededEvent?.Invoke(productId);
        }
    }
}
