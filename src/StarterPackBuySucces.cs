/*
 * Starts starter pack purchases through IAPController and, when the callback reports a product id,
 * tracks it with AppsFlyer and Facebook, adds extra items read from ShopPackSheet rows, calls
 * starterPack.RewardBuySuccess and logs the purchase to Firebase. These items are added on top of
 * what IAPController grants for the same id.
 */
using EasyMobile;
using Elite.Data;
using UnityEngine;

public class StarterPackBuySucces : MonoBehaviour {
	public StarterPack starterPack;
	/// <summary>
	/// OnEnable and OnDisable add and remove OnPurchaseCompleted. Purchase receives the delegate
	/// value at call time, so a later OnDisable does not detach it from IAPController's event.
	/// </summary>
	public UnityEngine.Events.UnityAction<string> callbackIAP;

    void OnEnable()
    {
        callbackIAP += OnPurchaseCompleted;
    }

	void OnPurchaseCompleted (string productID)
	{
		LogAppsFlyerAndFacebook.TrackAppflyerPurchase (productID);
		LogAppsFlyerAndFacebook.TrackFacebookPurchase (productID);
		// work if Buy IAPController normally
		switch (productID)
		{
			case "packagecombo_starterpacksaleoff":
                {
                    // Row 3 of ShopPackSheet holds the starter pack; items 2 and 3 are its stars
                    // and gems.
                    GameUnit.Instance.AddStar( ShopPackSheet.Get(3).numberOfItems[2]);
                    GameUnit.Instance.AddGem( ShopPackSheet.Get(3).numberOfItems[3]);
				starterPack.RewardBuySuccess ();
				// The fixed values 1, 2 and 3 passed across these cases become the IAP value
				// parameter; the level comes from ShowPopUpChoose.openLevel.
				FirebaseLogger.LogIAP( "Product_packagecombo_starterpacksaleoff", 2, ShowPopUpChoose.openLevel );
			}
				break;
			case "packagecombo_ministarterpacksaleoff":
                {
                    GameUnit.Instance.AddStar( ShopPackSheet.Get(2 ).numberOfItems[1]);
                    GameUnit.Instance.AddNormalBox( ShopPackSheet.Get(2).numberOfItems[2]);
				starterPack.RewardBuySuccess ();
				FirebaseLogger.LogIAP( "Product_packagecombo_ministarterpacksaleoff", 1, ShowPopUpChoose.openLevel );
			}
				break;
			case "packagecombo_superpowersaleoff":
                {
                    GameUnit.Instance.AddEpicBox( ShopPackSheet.Get(4).numberOfItems[2]);
                    GameUnit.Instance.AddGem( ShopPackSheet.Get(4).numberOfItems[3]);
                    GameUnit.Instance.AddSpinTicket( ShopPackSheet.Get(4).numberOfItems[4]);
				starterPack.RewardBuySuccess ();
				FirebaseLogger.LogIAP( "Product_packagecombo_superpowersaleoff", 3, ShowPopUpChoose.openLevel );
			}
				break;
		}
	}

    void OnDisable()
    {
        callbackIAP -= OnPurchaseCompleted;
    }

    /// <summary>
    /// 0 buys the starter pack, 1 the superpower pack; any other value does nothing. The mini
    /// starter pack case in the callback is not started from here.
    /// </summary>
    public void BuyStarterPack( int st ) {
		switch( st ) {
			case 0:
			PersistentSingleton<IAPController>.Instance.Purchase( "packagecombo_starterpacksaleoff", callbackIAP);
			FirebaseLogger.LogButtonClick( "StarterPack", "Product_packagecombo_starterpacksaleoff" );
			break;
		case 1:
			PersistentSingleton<IAPController>.Instance.Purchase( "packagecombo_superpowersaleoff", callbackIAP);
			FirebaseLogger.LogButtonClick( "StarterPack", "Product_packagecombo_superpowersaleoff" );
			break;
		default:
			break;
		}
	}
}
