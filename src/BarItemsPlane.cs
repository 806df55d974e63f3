/*
 * Shows one power-up slot in a menu: its remaining stock, whether it is picked, and a buy entry
 * when stock runs out. On Start it subscribes to PowerUpHandler.PowerUpNumberChanged, fetches the
 * PowerUpInfo for typePowerUp and paints the slot; after that every stock change re-runs
 * CheckNumberItems. Tapping the slot (SwitchActiveItem) has two outcomes. With stock above zero it
 * asks the handler to choose the power-up. Otherwise it opens the UpgradeSystem buy popup, whose
 * confirm callback adds three and re-enters SwitchActiveItem. The subscription is removed in
 * OnDestroy.
 */
using DG.Tweening;
using Elite.Data;
using I2.Loc;
using NewUI;
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;

public class BarItemsPlane : MonoBehaviour
{
    public Text numberItems;
    public Image imgStatusItem;
    public GameObject objectNumberItems;
    public GameObject objectOpenBuyItem;
    public Image avatarItem;

    /// <summary>
    /// Replaced in Start by the handler's record for typePowerUp; ChangeColorStatus and
    /// CheckNumberItems read isChoosing and remainNumber from it, so they rely on Start having run
    /// first.
    /// </summary>
    [SerializeField] private PowerUpInfo powerInfo;

    /// <summary>
    /// Selects which power-up this slot shows and which localized name and description are used; a
    /// kind outside the four switch cases leaves those texts unchanged.
    /// </summary>
    public PowerUpKind typePowerUp;
    /// <summary>
    /// Localized name handed to the buy popup; keeps its last value when typePowerUp matches no
    /// case.
    /// </summary>
    private string namePowerInfo = string.Empty;

    private void Start()
    {
        // Subscribed before the first paint so later stock changes refresh the count.
        PowerUpHandler.PowerUpNumberChanged += ChangeTextPowerUp;
        powerInfo = PersistentSingleton<PowerUpHandler>.Instance.GetPowerUp(typePowerUp);
        // The pick's look first, then the stock decides between the count and the buy entry.
        ChangeColorStatus();
        CheckNumberItems();
    }

    private void OnDestroy()
    {
        PowerUpHandler.PowerUpNumberChanged -= ChangeTextPowerUp;
    }

    /// <summary>
    /// Both arguments are ignored, so a change to any power-up kind repaints this slot from
    /// powerInfo.
    /// </summary>
    private void ChangeTextPowerUp(PowerUpKind kind, int amount)
    {
        CheckNumberItems();
    }

    public void SwitchActiveItem()
    {
        // Stock above zero selects the power-up; zero or below opens the purchase popup instead.
        if (powerInfo.remainNumber > 0)
        {
            // Choose first so the repaint calls below read the updated selection state.
            PersistentSingleton<PowerUpHandler>.Instance.ChoosePowerUp(typePowerUp);
            SetUpLanguageDesBosster();
            ChangeColorStatus();
            CheckNumberItems();
            FirebaseLogger.LogButtonClick(StoreKeyConstant.MENU_SCREEN,
                StoreKeyConstant.BUTTON_POWER_UP);
        }
        else
        {
            switch (typePowerUp)
            {
                case PowerUpKind.Magnetic:
                    namePowerInfo = ScriptLocalization.upgrade_namePowerUp_Magnetic;
                    break;
                case PowerUpKind.HP:
                    namePowerInfo = ScriptLocalization.upgrade_namePowerUp_HP;
                    break;
                case PowerUpKind.DoubleStar:
                    namePowerInfo = ScriptLocalization.upgrade_namePowerUp_x2Stars;
                    break;
                case PowerUpKind.Booters:
                    namePowerInfo = ScriptLocalization.upgrade_namePowerUp_Powerup;
                    break;
            }

            // The price comes from powerInfo.starToBuy; on confirm, AddItem grants stock and calls
            // SwitchActiveItem again, which then takes the choose branch.
            UpgradeSystem.Instance.ActivePopupItem(namePowerInfo, avatarItem.sprite, powerInfo.starToBuy, () =>
            {
                AddItem();
            });
        }
    }

    private void SetUpLanguageDesBosster()
    {
        // Writes into the shared UpgradeSystem description text, so the last chosen slot's
        // description is the one displayed.
        switch (typePowerUp)
        {
            case PowerUpKind.Magnetic:
                UpgradeSystem.Instance.txtDescriptionItem.text = ScriptLocalization.upgrade_desPowerUp_Magnetic;
                break;
            case PowerUpKind.HP:
                UpgradeSystem.Instance.txtDescriptionItem.text = ScriptLocalization.upgrade_desPowerUp_HP;
                break;
            case PowerUpKind.DoubleStar:
                UpgradeSystem.Instance.txtDescriptionItem.text = ScriptLocalization.upgrade_desPowerUp_x2Stars;
                break;
            case PowerUpKind.Booters:
                UpgradeSystem.Instance.txtDescriptionItem.text = ScriptLocalization.upgrade_desPowerUp_PowerUp;
                break;
        }
    }

    private void AddItem()
    {
        // Example: stock 0 becomes 3, then SwitchActiveItem sees 3 > 0 and chooses the power-up
        // straight away.
        PersistentSingleton<PowerUpHandler>.Instance.AddPowerUpNumber(typePowerUp, 3);
        SwitchActiveItem();
    }

    /// <summary>
    /// A chosen slot hides its count and shows the status image fully opaque; an unchosen one shows
    /// the count and makes the image transparent. Duration 0 makes the fade instant.
    /// </summary>
    private void ChangeColorStatus()
    {
        if (powerInfo.isChoosing)
        {
            objectNumberItems.SetActive(false);
            imgStatusItem.DOFade(1, 0);
        }
        else
        {
            objectNumberItems.SetActive(true);
            imgStatusItem.DOFade(0, 0);
        }
    }

    /// <summary>
    /// The count text is always refreshed, but visibility is only switched for an unchosen slot, so
    /// a chosen slot keeps the count hidden as ChangeColorStatus left it. Example: unchosen with 2
    /// shows the count and hides the buy entry; unchosen with 0 shows the buy entry instead.
    /// </summary>
    private void CheckNumberItems()
    {
        numberItems.text = powerInfo.remainNumber.ToString();

        if (!powerInfo.isChoosing)
        {
            if (powerInfo.remainNumber > 0)
            {
                objectOpenBuyItem.SetActive(false);
                objectNumberItems.SetActive(true);
            }
            else
            {
                objectOpenBuyItem.SetActive(true);
                objectNumberItems.SetActive(false);
            }
        }
    }
}
