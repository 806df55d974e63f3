/// <summary>
/// Holds string constants, some of which are passed to FirebaseLogger.LogButtonClick as screen and
/// button labels. MENU_SCREEN names the screen, and each BUTTON_ constant names a control such as
/// using a power-up, switching a plane or buying one. Because the values are what gets sent with
/// each logged click, changing a string changes what is recorded for that control, while renaming a
/// constant affects only code.
/// </summary>
public class StoreKeyConstant
{
    public const string MENU_SCREEN = "Menu";

    public const string BUTTON_OPEN_SHOP_FROM_UPGRADE_UI = "Open_Shop_From_UI_Upgrade";

    public const string BUTTON_UPGRADE_ITEM = "Upgrade_Item";

    public const string BUTTON_POWER_UP = "Use_Power_Up";

    public const string BUTTON_BUY_POWER_UP_FROM_UPGRADE_UI = "Buy_PowerUp_From_UI_Upgrade";

    public const string BUTTON_SWITCH_PLANE = "Switch_Plane";

    public const string BUTTON_BUY_PLANE_FROM_UPGRADE_UI = "Buy_Plane_From_UI_Upgrade";

    public const string BUTTON_OPEN_NORMAL_BOX = "Open_Lucky_Normal_Box";

    public const string BUTTON_OPEN_EPIC_BOX = "Open_Lucky_Epic_Box";

    public const string BUTTON_OPEN_WATCH_ADS_LUCKY_BOX = "Open_Watch_Video_Lucky_Box";

    public const string BUTTON_BUY_LUCKY_BOX_NORMAL = "Buy_Lucky_Normal_Box";

    public const string BUTTON_BUY_LUCKY_BOX_EPIC = "Buy_Lucky_Epic_Box";

    public const string BUTTON_SWITCH_RUN_WHEEL_AUTO = "Use_Switch_Run_Lucky_Wheel_Auto";

    public const string BUTTON_OPEN_LUCKY_WHEEL = "Open_Lucky_Wheel";

    public const string BUTTON_OPEN_WATCH_ADS_LUCKY_WHEEL = "Open_Watch_Ads_Lucky_Wheel";

    public const string BUTTON_BUY_LUCKY_WHEEL = "Buy_Lucky_Wheel";

    public const string BUTTON_BUY_NORMAL_BOX_BY_STAR = "Buy_Normal_Box_By_Star";

    public const string BUTTON_BUY_EPIC_BOX_BY_GEM = "Buy_Epic_Box_By_Gem";

    public const string BUTTON_BUY_LUCKY_WHEEL_BY_STAR = "Buy_Lucky_Wheel_By_Star";
}
