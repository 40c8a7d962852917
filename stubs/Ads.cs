// Stand-ins for the ad SDKs (GoogleMobileAds.Api, ChartboostSDK, AppLovin): no ads are fetched or shown;
// each keeps only the state that the calls made give it and prints what a player would see.
using System;

namespace GoogleMobileAds.Api {

	public class AdSize { public static readonly AdSize Banner = new AdSize(); }

	public enum AdPosition { Bottom }

	public class AdRequest {
		public class Builder { public AdRequest Build() => new AdRequest(); }
	}

	public class BannerView {
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd(AdRequest request) { }
		public void Show() => Console.WriteLine("ad: banner shown");
		public void Hide() => Console.WriteLine("ad: banner hidden");
	}
}

namespace ChartboostSDK {

	public class CBLocation { public static readonly CBLocation Default = new CBLocation(); }

	/// <summary>
	/// An interstitial is there after a cache until it is shown.
	/// </summary>
	public static class Chartboost {
		static bool cached;
		public static void cacheInterstitial(CBLocation location) => cached = true;
		public static void cacheRewardedVideo(CBLocation location) { }
		public static bool hasInterstitial(CBLocation location) => cached;
		public static void showInterstitial(CBLocation location) { cached = false; Console.WriteLine("ad: Chartboost interstitial"); }
	}
}

/// <summary>
/// An interstitial is there after a preload until it is shown.
/// </summary>
public static class AppLovin {
	static bool preloaded;
	public static void PreloadInterstitial() => preloaded = true;
	public static bool HasPreloadedInterstitial() => preloaded;
	public static void ShowInterstitial() { preloaded = false; Console.WriteLine("ad: AppLovin interstitial"); }
}
