// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), an ad service: no ad is
// fetched or shown. Each request loads at once and says on the console what it does; Log keeps
// those lines for the host.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public sealed class AdSize
	{
		readonly string name;
		AdSize(string name) { this.name = name; }
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner");
		public override string ToString() => name;
	}

	public sealed class AdRequest
	{
		public sealed class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public static class AdsLog
	{
		public static readonly List<string> Lines = new List<string>();

		internal static void Say(string line)
		{
			Lines.Add(line);
			Console.WriteLine("[ads] " + line);
		}
	}

	public sealed class BannerView
	{
		readonly string description;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { description = "banner " + size + " at " + position + " for " + adUnitId; }
		public void LoadAd(AdRequest request) => AdsLog.Say("load " + description);
	}

	public sealed class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			AdsLog.Say("load interstitial for " + adUnitId);
		}

		public bool IsLoaded() => loaded;
		public void Show() => AdsLog.Say("show interstitial for " + adUnitId);
	}

	public enum PurchaseResolutionType { Canceled, Failure, InvalidProduct, Success }

	public interface ICustomInAppPurchase
	{
		string ProductId { get; }
		void RecordResolution(PurchaseResolutionType resolution);
	}
}
