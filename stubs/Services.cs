// Plain stand-ins for the outside services (not their code): the analytics, ad and billing SDKs.
// There is no network, ad network or store here; each call writes what it would do to the log.
// Billing answers unpaid: only a test's own call may add an id to GSSInAppPurchases.paidIds.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, int score) =>
            Debug.Log("Analytics: " + status + " " + progression01 + " " + progression02);
    }
}

/// <summary>The ad SDK's object in the menu scene; the first one is kept across scenes.</summary>
public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;
    public static event Action onRewardedVideoAdShownEvent;
    public string rateUsURL, moreFunURL;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public string RateUsURL() => rateUsURL;
    public string MoreFunURL() => moreFunURL;

    internal static void RewardedVideoShown() => onRewardedVideoAdShownEvent?.Invoke();
}

/// <summary>No ad is shown once "RemoveAds" is saved as 1.</summary>
public static class ConsoliGSSUtills
{
    static bool adsRemoved => PlayerPrefs.GetInt("RemoveAds") == 1;
    static void Show(string ad) { if (!adsRemoved) Debug.Log("Ad shown: " + ad); }

    public static void logScreen(string screen) => Debug.Log("Screen: " + screen);
    public static void showBanner() => Show("banner");
    public static void showAd(int place) => Show("interstitial " + place);
    public static void showExitAd() => Show("exit");
    public static void removeAds() => PlayerPrefs.SetInt("RemoveAds", 1);
    public static void sendFeedbackEmail() => Debug.Log("Feedback email");

    /// <summary>The video is taken as watched to its end.</summary>
    public static void showRewardedVideo()
    {
        Debug.Log("Ad shown: rewarded video");
        ConsoliAds.RewardedVideoShown();
    }
}

namespace GSS.Analytics { }

namespace GSS.AdsSDK
{
    public interface IGSSInAppPurchases
    {
        void PurchaseSuccessful(string Id);
        void PurchaseFailed(string Id);
    }

    public class SKU
    {
        public string ID;
    }

    public class GSSInAppPurchases : MonoBehaviour
    {
        public SKU[] SKUS;
        /// <summary>Starts empty; nothing but a test's own call fills it.</summary>
        public static readonly HashSet<string> paidIds = new HashSet<string>();

        public static void PurchaseItem(string id, IGSSInAppPurchases buyer)
        {
            Debug.Log("Purchase asked: " + id);
            if (paidIds.Contains(id)) buyer.PurchaseSuccessful(id);
            else buyer.PurchaseFailed(id);
        }

        public static void restorePurchases(IGSSInAppPurchases buyer)
        {
            foreach (var id in paidIds) buyer.PurchaseSuccessful(id);
        }
    }
}
