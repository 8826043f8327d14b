// Stand-in for the ad services (interstitial and video ads): each call is logged and no ad is shown.
using UnityEngine;

public class AdsManager
{
    public static void UnityAds() => Debug.Log("[ads] video ad: none shown");
    public static void ChartBoostAds() => Debug.Log("[ads] interstitial ad: none shown");
    public static void ShowAdmobInterstitialMethod() => Debug.Log("[ads] show interstitial: none shown");
    public static void InitializeAdmobInterstitialMethod() => Debug.Log("[ads] load interstitial: nothing loaded");
}
