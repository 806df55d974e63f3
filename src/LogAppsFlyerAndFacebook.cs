/*
 * Sends purchase, level-complete and rewarded-video events to the Facebook and AppsFlyer SDKs.
 * Purchase events take their price and currency from the store's localized product data.
 */
using BestHTTP;
using EasyMobile;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public static class LogAppsFlyerAndFacebook
{
	public static void TrackFacebookPurchase(string package_sku)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary["mygame_packagename"] = package_sku;
		FB.LogPurchase(GetLocalizedPrice(package_sku), GetCurrencyCode(package_sku), dictionary);
	}

	public static void TrackFacebookCompleteLevel(string level, string mode)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["fb_level"] = level;
		parameters["fb_description"] = mode;
		FB.LogAppEvent("fb_mobile_level_achieved", null, parameters);
	}

	public static void LogCompleteViewVideo()
	{
		FB.LogAppEvent("CompleteViewVideo", 1f, null);
	}

	public static void TrackAppflyerPurchase(string sku)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("af_revenue", GetLocalizedPrice(sku).ToString());
		dictionary.Add("af_content_id", sku);
		dictionary.Add("af_currency", GetCurrencyCode(sku));
		AppsFlyer.trackRichEvent(sku, dictionary);
	}

	/// <summary>
	/// Returns 0 when the product has no localized data. Otherwise the decimal price is narrowed to
	/// float, so 0.99m becomes about 0.99f.
	/// </summary>
	public static float GetLocalizedPrice(string sku)
	{
		if (InAppPurchasing.GetProductLocalizedData(sku) != null)
		{
			decimal localizedPrice = InAppPurchasing.GetProductLocalizedData(sku).localizedPrice;
			return (float)localizedPrice;
		}
		return 0f;
	}

	/// <summary>
	/// Falls back to "USD" when the store has no data for the sku, which pairs with a price of 0
	/// from GetLocalizedPrice.
	/// </summary>
	public static string GetCurrencyCode(string sku)
	{
		if (InAppPurchasing.GetProductLocalizedData(sku) != null)
		{
			return InAppPurchasing.GetProductLocalizedData(sku).isoCurrencyCode;
		}
		return "USD";
	}
}
