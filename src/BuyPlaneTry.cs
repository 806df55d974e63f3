/*
 * Starts an in-app purchase for one of two aircraft packs, chosen by index, and logs the button
 * press to Firebase. It also holds a static flag that SetFalseisPlayPlaneTry clears.
 */
using EasyMobile;
using UnityEngine;

public class BuyPlaneTry : MonoBehaviour
{
    public static bool isPlayPlaneTry = false;
    public static int index;
    public GameObject[] Pack;

	void Start ()
    {
    }
    public void SetFalseisPlayPlaneTry()
    {
        isPlayPlaneTry = false;
    }

    public void Buy(int st)
    {
        // An st other than 0 or 1 matches no case, so nothing is bought and nothing is logged.
        switch (st)
        {
            case 0: //F100
                InAppPurchasing.Purchase("packagebuyaircraft999");
                FirebaseLogger.LogButtonClick("BuyPlaneTryF100", "Product_packagebuyaircraft999");
                break;
            case 1: //XP55
                InAppPurchasing.Purchase("packagebuyaircraft1999");
                FirebaseLogger.LogButtonClick("BuyPlaneTryXP55", "Product_packagebuyaircraft1999");
                break;
        }
    }

}
