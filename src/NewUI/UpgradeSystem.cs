/*
 * Shows three popups: an item sold for stars, the medals a plane needs, and a not-enough-money
 * notice. ActivePopupItem fills the item popup and stores the price and the buy callback that
 * BuyItem later reads, so it must run first. When MinusStar does not succeed, BuyItem opens the
 * not-enough-money popup with entry 0 (stars). Instance holds whichever component woke most
 * recently.
 */
namespace NewUI
{
    using System;
    using Elite.Data;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The popups of the upgrade group: buying an item for stars, the medals a plane needs, and
    /// not enough money.
    /// </summary>
    public class UpgradeSystem : MonoBehaviour
    {
        public static UpgradeSystem Instance;

        public Text txtDescriptionItem;
        public ShowPopUpChoose popupChooseScript;

        [Header("Buy item")]
        public GameObject popupItem;
        public Text txtNameItem;
        public Image imgItem;
        public Text txtPriceItem;

        [Header("Condition unlock plane")]
        public GameObject popupConditionUnlockPlane;
        public Text txtConditionUnlockPlane;

        [Header("Not enough money")]
        public GameObject popupNotEnoughMoney;
        /// <summary>0 stars, 1 gems.</summary>
        public GameObject[] notEnoughMoneyKind;

        private int priceItem;
        /// <summary>
        /// Set by ActivePopupItem and kept until its next call; BuyItem invokes it only after a
        /// successful MinusStar.
        /// </summary>
        private Action onBuyItem;

        private void Awake()
        {
            Instance = this;
        }

        public void ActivePopupItem(string nameItem, Sprite icon, int starPrice, Action onBuy)
        {
            txtNameItem.text = nameItem;
            imgItem.sprite = icon;
            txtPriceItem.text = starPrice.ToString();
            priceItem = starPrice;
            onBuyItem = onBuy;
            popupItem.SetActive(true);
        }

        /// <summary>The buy button of the item popup: spends the stars and hands the item on.</summary>
        public void BuyItem()
        {
            // The item popup closes before the payment is tried, so it is gone on either outcome.
            popupItem.SetActive(false);
            if (PersistentSingleton<GameUnit>.Instance.MinusStar(priceItem))
            {
                onBuyItem?.Invoke();
            }
            else
            {
                // Kind 0 leaves only the stars entry of notEnoughMoneyKind active.
                ActivePopUpNotEnoughMoney(0);
            }
        }

        public void ActivePopupConditionUnlockPlane(AirCraftKind kind, int medal)
        {
            // Example: kind F100 with medal 30 gives "F100: 30 " followed by the localized medal
            // title; the enum is written by its name.
            txtConditionUnlockPlane.text = string.Format("{0}: {1} {2}", kind, medal, I2.Loc.ScriptLocalization.upgrade_title_medal);
            popupConditionUnlockPlane.SetActive(true);
        }

        public void ActivePopUpNotEnoughMoney(int kind)
        {
            // Only the entry whose index equals kind stays active; a kind outside the array hides
            // every entry but still opens the popup.
            for (int i = 0; i < notEnoughMoneyKind.Length; i++)
            {
                notEnoughMoneyKind[i].SetActive(i == kind);
            }
            popupNotEnoughMoney.SetActive(true);
        }
    }
}
