/*
 * Controls the shop button. It opens the sale popup on click and shows a notification dot from
 * GemUiIAPHandler's SaleOff reports. While some aircraft is still locked, it also opens the popup
 * by itself once per session after the daily reward is claimed.
 */
using BayatGames.SaveGamePro;
using Elite.Data;
using NiobiumStudios;
using UnityEngine;
using UnityEngine.UI;

public class IAPComponent : MonoBehaviour
{
    public Popup Notes;

    public GemUiIAPHandler gemIAP;
    public Button iapButton;
    /// <summary>
    /// Static, so the automatic open happens at most once per app session, not once per scene load.
    /// </summary>
    static bool autoOpenSaleNotes = true;
    public GameObject dotShopNotify;
    /// <summary>
    /// Static guard: 1 while subscribed to DailyRewardsInterface.DoneClaim, so OnDestroy
    /// unsubscribes only then.
    /// </summary>
    static int _subCounter = 0;

    void Start()
    {
        iapButton.onClick.AddListener(OpenNotes);

        // Subscribed before InitCheckHandler, because that call raises SaleOff at once to set the
        // dot.
        gemIAP.SaleOff += ShopNotify;
        gemIAP.InitCheckHandler();

        // With every aircraft unlocked, the shop button is hidden and no auto-open is wired.
        if (!AirCraftHandler.Instance.IsUnlockAllAircaft())
        {
            DailyRewardsInterface.DoneClaim += AutoOpenNotes;
            _subCounter = 1;
        }
        else
        {
            if (iapButton.gameObject.activeSelf)
            {
                iapButton.gameObject.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        if (_subCounter == 1)
        {
            DailyRewardsInterface.DoneClaim -= AutoOpenNotes;
            _subCounter = 0;
        }
        gemIAP.SaleOff -= ShopNotify;
    }

    public void AutoOpenNotes()
    {
        if (!AirCraftHandler.Instance.IsUnlockAllAircaft())
            StartCoroutine(WaitOpenNotes());
        else
        {
            if (iapButton.gameObject.activeSelf)
            {
                iapButton.gameObject.SetActive(false);
            }
        }
    }

    public void OpenNotes()
    {
        if (Notes)
            ZUIManager.Instance.OpenPopup(Notes);
    }

    System.Collections.IEnumerator WaitOpenNotes()
    {
        yield return new WaitForEndOfFrame();

        if (autoOpenSaleNotes)
        {
            int levelHighest = ClientDataCache.LevelHighestNormalMode;
            // Auto-open needs a highest normal-mode level above 4 and an assigned Notes popup. The
            // flag is cleared only when the popup actually opens.
            if (levelHighest > 4)
            {
                if (Notes)
                {
                    print("Auto open");
                    ZUIManager.Instance.OpenPopup(Notes);
                    autoOpenSaleNotes = false;
                }
            }
        }
    }

    void ShopNotify(bool saleOff)
    {
        if (saleOff)
        {
            Debug.Log("Time To Sale Off");
            dotShopNotify.SetActive(true);
        }
        else
        {
            Debug.Log("Close Sale Off");
            dotShopNotify.SetActive(false);
        }
    }
}
