/*
 * On Awake, loads a bottom smart banner and an interstitial ad through the Google Mobile Ads API,
 * each only if its flag is set.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class ADS : MonoBehaviour {
	public InterstitialAd FullScreenAD;
	string BannerID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	string InterstitialID = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

	public bool ShowBanner = true;
	public bool ShowInterstitial = true;

	void Awake() {
		RequestBanner();
		RequestInterstitial();
	}

	void RequestBanner() {
		if(ShowBanner) {
			// The banner is held only in a local, so this script keeps no reference to it once
			// loaded.
			BannerView bannerView = new BannerView(BannerID, AdSize.SmartBanner, AdPosition.Bottom);
			AdRequest request = new AdRequest.Builder().Build();
			bannerView.LoadAd(request);
		}
	}

	public void RequestInterstitial() {
		if (ShowInterstitial) {
			// Public, so it can be called again; each call replaces FullScreenAD with a newly
			// loading ad.
			FullScreenAD = new InterstitialAd(InterstitialID);
			AdRequest request = new AdRequest.Builder().Build();
			FullScreenAD.LoadAd(request);
		}
	}
}
