/*
 * Holds the list of purchasable units and gives each a back reference in Start. A completed
 * purchase's product ID goes to the first unit whose regular or sale package name occurs in it,
 * and BuySuccessfull is raised with that unit's list index.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;

public class IAPManager : MonoBehaviour
{
    public UnityEngine.Events.UnityAction<string> callbackIAP;
    public List<IAPUnit> listIAP = new List<IAPUnit>();
    public Action<int> BuySuccessfull;

    public void Start()
    {
        //check for manager
        for (int i = 0; i < listIAP.Count; i++)
        {
            listIAP[i].manager = this;
        }
        // Units pass this delegate to the purchase controller, so it must be set before a purchase
        // starts.
        callbackIAP += this.OnPurchaseSuccess;
    }

    public void OnDestroy()
    {
        callbackIAP -= this.OnPurchaseSuccess;
    }

    private void OnPurchaseSuccess(string productID)
    {
        LogAppsFlyerAndFacebook.TrackAppflyerPurchase(productID);
        LogAppsFlyerAndFacebook.TrackFacebookPurchase(productID);


        PurchaseProduct(productID);
    }

    private void PurchaseProduct(string productID)
    {
        for (int i = 0; i < listIAP.Count; i++)
        {
            var item = listIAP[i];
            // Matching is by substring: the first listed unit whose name occurs in the ID wins,
            // and an empty name matches every ID.
            if (productID.Contains(item.namePackage) || productID.Contains(item.namePackageSaleOff))
            {
                if (BuySuccessfull != null)
                    BuySuccessfull(i);
                item.BuySuccess();
                break;
            }
        }
    }
}
