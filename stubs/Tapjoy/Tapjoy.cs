// Stand-in for the Tapjoy SDK (offer wall and virtual currency), an ad service: connected; a
// placement's content is ready once requested, and showing it reports it shown and then
// dismissed; the currency balance starts at 0 and spending lowers it.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        static int balance;
        public static bool IsConnected => true;
        public static event Action<string, int> OnAwardCurrencyResponse, OnSpendCurrencyResponse, OnGetCurrencyBalanceResponse, OnEarnedCurrency;
        public static event Action<string> OnAwardCurrencyResponseFailure, OnSpendCurrencyResponseFailure, OnGetCurrencyBalanceResponseFailure;

        internal static void Reset()
        {
            balance = 0;
            OnAwardCurrencyResponse = OnSpendCurrencyResponse = OnGetCurrencyBalanceResponse = OnEarnedCurrency = null;
            OnAwardCurrencyResponseFailure = OnSpendCurrencyResponseFailure = OnGetCurrencyBalanceResponseFailure = null;
            TJPlacement.Reset();
        }

        public static void GetCurrencyBalance() => OnGetCurrencyBalanceResponse?.Invoke("coins", balance);
        public static void SpendCurrency(int amount)
        {
            balance -= amount;
            OnSpendCurrencyResponse?.Invoke("coins", balance);
        }
        public static void ActionComplete(string actionId) => Debug.Log("Tapjoy action complete: " + actionId);
    }

    public class TJActionRequest
    {
        public void Completed() { }
    }

    public class TJPlacement
    {
        public static event Action<TJPlacement> OnRequestSuccess, OnContentReady, OnContentShow, OnContentDismiss, OnVideoStart, OnVideoComplete;
        public static event Action<TJPlacement, string> OnRequestFailure, OnVideoError;
        public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
        public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

        internal static void Reset()
        {
            OnRequestSuccess = OnContentReady = OnContentShow = OnContentDismiss = OnVideoStart = OnVideoComplete = null;
            OnRequestFailure = OnVideoError = null;
            OnPurchaseRequest = null;
            OnRewardRequest = null;
        }

        readonly string name;
        bool ready;

        TJPlacement(string name) { this.name = name; }
        public static TJPlacement CreatePlacement(string name) => new TJPlacement(name);
        public string GetName() => name;
        public bool IsContentReady() => ready;
        public bool IsContentAvailable() => ready;

        public void RequestContent()
        {
            ready = true;
            OnRequestSuccess?.Invoke(this);
            OnContentReady?.Invoke(this);
        }

        public void ShowContent()
        {
            if (!ready) return;
            ready = false;
            Debug.Log("Tapjoy content shown: " + name);
            OnContentShow?.Invoke(this);
            OnContentDismiss?.Invoke(this);
        }
    }
}
