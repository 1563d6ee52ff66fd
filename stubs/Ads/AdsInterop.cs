// Stand-in for the ad plugin bridge AdsInterop and the GoogleMobileAds namespace (can't be had here): it shows no ads; events fire only through the Raise* methods.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    // The game only imports this namespace; nothing in it is used.
    internal static class Unused { }
}

public static class AdsInterop
{
    public enum AdPosition { Top_Centered, Top_Left, Top_Right, Middle_Centered, Middle_Left, Middle_Right, Bottom_Centered, Bottom_Left, Bottom_Right }
    public enum AdSize { Smart_banner }

    public static event Action<string, bool> OnBannerEvent, OnInterstitialEvent, OnNativeEvent, OnRewardedEvent;
    public static event Action OnHideBannerAd;
    public static event Action<bool> OnShowBannerAd;
    public static event Action<AdPosition, AdSize> OnRefreshBannerAd;

    public static Vector2 GetBannerSizeInPX() => new Vector2(728, 90);
    public static AdPosition GetBannerPosition() => AdPosition.Bottom_Centered;

    public static void RaiseBannerEvent(string net, bool available) => OnBannerEvent?.Invoke(net, available);
    public static void RaiseRewardedEvent(string net, bool available) => OnRewardedEvent?.Invoke(net, available);
    public static void RaiseHideBannerAd() => OnHideBannerAd?.Invoke();
    public static void RaiseShowBannerAd(bool shown) => OnShowBannerAd?.Invoke(shown);
    public static void RaiseRefreshBannerAd(AdPosition pos, AdSize size) => OnRefreshBannerAd?.Invoke(pos, size);
}
