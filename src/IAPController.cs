/*
 * Persistent singleton that connects EasyMobile purchase events to game rewards. A completed
 * purchase reads the platform receipt and, when one is found, grants content by the receipt's
 * product id, then invokes PurchaseSuccess with that id. Purchase registers a single callback and
 * then starts the store purchase. Aircraft go through the live AirCraftHandler in a scene whose
 * name contains "Menu", and through the static restore path elsewhere.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using EasyMobile;
using UnityEngine.Purchasing.Security;
using Elite.Data;
using System.Collections.Generic;
using System;

/// <summary>
/// Serializable UnityEvent carrying the purchased product id.
/// </summary>
[Serializable]
public class UnityEventIAP : UnityEvent<string> { }

public class IAPController : PersistentSingleton<IAPController>
{
	/// <summary>
	/// Created in Start, so Purchase or AddCallBackPurchaseCompletedToListenner called before Start
	/// would find it null.
	/// </summary>
	UnityEventIAP PurchaseSuccess;
	private float timeWhenOpen;

	/// <summary>
	/// Subscribes to the store events; PurchaseCompleted and PurchaseFailed are removed again in
	/// OnDestroy.
	/// </summary>
	void Start ()
	{
		if (PurchaseSuccess == null)
		{
			PurchaseSuccess = new UnityEventIAP ();
		}

		InAppPurchasing.InitializeSucceeded += this.OnInitSuccess;
		InAppPurchasing.PurchaseCompleted += this.OnPurchaseCompleted;
		InAppPurchasing.PurchaseFailed += this.OnPurchaseFailed;
	}

	private void OnInitSuccess ()
	{
		timeWhenOpen = Time.realtimeSinceStartup;
	}

	private void OnPurchaseFailed (IAPProduct obj)
	{
	}

	private void OnPurchaseCompleted (IAPProduct obj)
	{
		ReadReceipt (obj.Id);
	}

	/// <summary>
	/// Grants only on Android and iPhone; on any other platform, or when no receipt is returned,
	/// nothing is granted and PurchaseSuccess is not invoked.
	/// </summary>
	private void ReadReceipt (string productID)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
            GooglePlayReceipt googlePlayReceipt = InAppPurchasing.GetGooglePlayReceipt(productID);
            if (googlePlayReceipt != null) {
                HandleWhenPurchaseSuccess(googlePlayReceipt.productID);
			}
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
            AppleInAppPurchaseReceipt appleIAPReceipt = InAppPurchasing.GetAppleIAPReceipt(productID);
            if (appleIAPReceipt != null) {
                HandleWhenPurchaseSuccess(appleIAPReceipt.productID);
			}
		}
	}

	/// <summary>
	/// Handles the when purchase success.
	/// </summary>
	/// <param name="productID">Product identifier.</param>
	void HandleWhenPurchaseSuccess (string productID)
	{
		// Case-sensitive substring test on the active scene name, deciding between the in-menu
		// handler and the static restore call.
		bool isMenuScene = SceneManager.GetActiveScene ().name.Contains ("Menu");
		Debug.LogError ("Restore: " + productID);
		switch (productID)
		{
			case "packagebuyaircraft1999":
				if (isMenuScene)
				{
					EliteNewSingleton<AirCraftHandler>.Instance.UnlockAirCraft (AirCraftKind.Xp55);
				}
				else
				{
					AirCraftHandler.UnlockAirCraftByIAPRestore (AirCraftKind.Xp55);
				}
				break;
			case "packagebuyaircraft999":
				if (isMenuScene)
				{
					EliteNewSingleton<AirCraftHandler>.Instance.UnlockAirCraft (AirCraftKind.F100);
				}
				else
				{
					AirCraftHandler.UnlockAirCraftByIAPRestore (AirCraftKind.F100);
				}
				break;
			// Sale and offer ids share one grant: the Xp55 aircraft plus 10 epic boxes, 20 normal
			// boxes, 500 gems and 30 spin tickets.
			case "packagebuyaircraft1999_saleoff": 
			case "packageofferxp55":
				if (isMenuScene)
				{
					EliteNewSingleton<AirCraftHandler>.Instance.UnlockAirCraft (AirCraftKind.Xp55);
				}
				else
				{
					AirCraftHandler.UnlockAirCraftByIAPRestore (AirCraftKind.Xp55);
				}

				GameUnit.Instance.AddEpicBox (10);
				GameUnit.Instance.AddNormalBox (20);
				GameUnit.Instance.AddGem (500);
				GameUnit.Instance.AddSpinTicket (30);
				break;
			case "packagebuyaircraft999_saleoff": 
			case "packageofferf100":
				if (isMenuScene)
				{
					EliteNewSingleton<AirCraftHandler>.Instance.UnlockAirCraft (AirCraftKind.F100);
				}
				else
				{
					AirCraftHandler.UnlockAirCraftByIAPRestore (AirCraftKind.F100);
				}

				GameUnit.Instance.AddEpicBox (5);
				GameUnit.Instance.AddNormalBox (10);
				GameUnit.Instance.AddGem (300);
				GameUnit.Instance.AddSpinTicket (20);
				break;
			// Gem packs read their amount from ShopGemSheet rows 0 to 5 in pack order; pack 1 has
			// no sale-off id.
			case "packagebuygem1":
				GameUnit.Instance.AddGem (ShopGemSheet.Get(0).gemNumber);
				break;
			case "packagebuygem2":
			case "packagebuygem2_saleoff":
				GameUnit.Instance.AddGem (ShopGemSheet.Get(1).gemNumber);
				break;
			case "packagebuygem3":
			case "packagebuygem3_saleoff":
				GameUnit.Instance.AddGem (ShopGemSheet.Get(2).gemNumber);
				break;
			case "packagebuygem4":
			case "packagebuygem4_saleoff":
				GameUnit.Instance.AddGem (ShopGemSheet.Get(3).gemNumber);
				break;
			case "packagebuygem5":
			case "packagebuygem5_saleoff":
				GameUnit.Instance.AddGem (ShopGemSheet.Get(4).gemNumber);
				break;
			case "packagebuygem6":
			case "packagebuygem6_saleoff":
				GameUnit.Instance.AddGem (ShopGemSheet.Get(5).gemNumber);
				break;
			case "packagecombo_epicbox1":
				GameUnit.Instance.AddEpicBox (5);
				break;
			case "packagecombo_epicbox2":
				GameUnit.Instance.AddEpicBox (25);
				break;
			case "packagecombo_maxupgrade":
			case "packagecombo_maxupgradesaleoff":
				// Applied only outside the menu scene; in the menu this case grants nothing,
				// though listeners are still invoked below.
				if (isMenuScene == false)
				{
					// Casting each index to UpgradeKind relies on the enum values running 0 to
					// count-1 with no gaps.
					for (int i = 0; i < System.Enum.GetNames (typeof(UpgradeKind)).Length; i++)
					{
						UpgradePlayer upgradeKind = new UpgradePlayer ((UpgradeKind)i);
						upgradeKind.UpgradeFull ();
					}
					ClientDataCache.BuyIAPMax = 1;
				}
				break;
			case "packagecombo_ministarterpack099":
			case "packagecombo_ministarterpacksaleoff":
				Debug.LogError ("Product_packagecombo_ministarterpack099");
				RemoveIronSourceAds ();
				ClientDataCache.CheckButtonMiniStarterPack = 1;
				ClientDataCache.CheckBuyStarterPack = 1;
				break;
			case "packagecombo_normalbox1":
				GameUnit.Instance.AddNormalBox (10);
				break;
			case "packagecombo_normalbox2":
				GameUnit.Instance.AddNormalBox (50);
				break;
			// Grants nothing here; listeners still receive the id.
			case "packagecombo_powerup":
				break;
			case "packagecombo_removeads":
				RemoveIronSourceAds ();
				break;
			case "packagecombo_spinticket1":
				GameUnit.Instance.AddSpinTicket (12);
				break;
			case "packagecombo_spinticket2":
				GameUnit.Instance.AddSpinTicket (50);
				break;
			// Both ids remove ads, unlock the Wildcat and set the starter pack flags to 1.
			case "packagecombo_starterpack":
            case "packagecombo_starterpacksaleoff":
				RemoveIronSourceAds ();
			Debug.LogError ("Product_packagecombo_starterpacksaleoff");
				if (isMenuScene)
				{
					EliteNewSingleton<AirCraftHandler>.Instance.UnlockAirCraft (AirCraftKind.GrummanF4FWildcat);
				}
				else
				{
					AirCraftHandler.UnlockAirCraftByIAPRestore (AirCraftKind.GrummanF4FWildcat);
				}
				ClientDataCache.CheckButtonStarterPack = 1;
				ClientDataCache.CheckBuyStarterPack = 1;
				break;
			case "packagecombo_superpower":
			case "packagecombo_superpowersaleoff":
				RemoveIronSourceAds ();
				Debug.LogError ("Product_packagecombo_superpowersaleoff");
				if (isMenuScene)
				{
					EliteNewSingleton<AirCraftHandler>.Instance.UnlockAirCraft (AirCraftKind.GrummanF6FHellcat);
				}
				else
				{
					AirCraftHandler.UnlockAirCraftByIAPRestore (AirCraftKind.GrummanF6FHellcat);
				}
				ClientDataCache.CheckButtonSupperStarterPack = 1;
				ClientDataCache.CheckBuyStarterPack = 1;
				break;
		}
		// Runs after any grant, for every id including ones with no matching case.
		PurchaseSuccess.Invoke (productID);
	}

    /// <summary>
    /// Sets both ad removal flags, used by the mini starter, starter, superpower and remove-ads
    /// packs.
    /// </summary>
    private void RemoveIronSourceAds()
    {
        ClientDataCache.CheckRemoveIronAds = 1;
        ClientDataCache.CheckRemoveAds = 1;
    }

	/// <summary>
	/// Registering the callback before starting the purchase makes sure it is in place when
	/// completion arrives.
	/// </summary>
	public void Purchase (string productID, UnityAction<string> callBack)
	{
		AddCallBackPurchaseCompletedToListenner (callBack);
		InAppPurchasing.Purchase (productID);
	}

	public void AddCallBackPurchaseCompletedToListenner (UnityAction<string> callBack)
	{
		// Only non-persistent listeners are removed, so each call replaces the callback of any
		// earlier purchase.
		PurchaseSuccess.RemoveAllListeners ();
		PurchaseSuccess.AddListener (callBack);
	}

	private void OnDestroy ()
	{
		InAppPurchasing.PurchaseCompleted -= this.OnPurchaseCompleted;
		InAppPurchasing.PurchaseFailed -= this.OnPurchaseFailed;
	}

	/// <summary>
	/// Asks EasyMobile to restore purchases; any resulting completions go through the same receipt
	/// and grant path.
	/// </summary>
	public void RestoreIAP ()
	{
		InAppPurchasing.RestorePurchases ();
	}

	private static Dictionary<string, int> adl = null;
}
