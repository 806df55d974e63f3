/*
 * Builds the menu's shop and reward screens at runtime and connects each controller to the
 * buttons, labels and store products it makes. BuildShop creates one hidden purchase notice shared
 * by the shop and the starter pack, builds every screen, then reorders siblings so the shop and
 * the notice draw above the rest. An offer card carries two products: its normal ID on Buy and its
 * sale ID on BuySale, and each button's price label is bound to its product. Helpers make close
 * buttons, priced buy buttons, hidden inner groups, four-digit countdowns and offer cards with
 * sale timers keyed by card name.
 */
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using Elite.Data;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Scenes.SceneKit;

namespace Scenes
{
    /// <summary>
    /// The menu's shop and reward screens: the "ShopGame" shop (stars, gems with their sale, packs),
    /// the "Notes" IAP book, the starter pack, the lucky box, the lucky wheel, the play-time reward
    /// and the offer-wall button. Screens whose timers must run while closed keep their controller
    /// on an always-active holder and their UI in the popup.
    /// </summary>
    public static partial class MenuScene
    {
        static partial void BuildShop()
        {
            // Screens put their opening buttons on this existing MainMenu transform.
            var main = canvas.Find("MainMenu");
            // One hidden notice, given to the shop as PopUpNotificationPay and to the starter pack
            // as well.
            var pay = Obj(canvas, "PopUpNotificationPay", false);
            Btn(pay.transform, "Close", () => pay.SetActive(false));
            BuildShopGame(main, pay);
            BuildStarterPack(pay);
            BuildLuckyBox(main);
            BuildLuckyWheel(main);
            BuildOnlineReward(main);
            var wall = SceneKit.Make<OfferWallListenner>("OfferWall", canvas);
            // The offer wall gets its button's GameObject through a field named by string.
            Set(wall, "btnOfferWall", Btn(main, "BtnOfferWall", wall.OpenOfferWall).gameObject);
            wall.gameObject.SetActive(true);
            // The shop opens over the reward screens (their not-enough popups lead to it); the
            // purchase notice over everything.
            canvas.Find("ShopGame").SetAsLastSibling();
            // A later sibling draws over earlier ones in Unity UI. The notice is moved last after
            // the shop, so it ends up above the shop too.
            pay.transform.SetAsLastSibling();
        }

        static void CloseButton(Transform popup)
        {
            // The Popup is fetched once and captured, so the button always passes this popup to
            // zui.ClosePopup.
            var p = popup.GetComponent<Popup>();
            Btn(popup, "Close", () => zui.ClosePopup(p));
        }

        /// <summary>A buy button with its price label (the store's price of the product).</summary>
        static Button Buy(Transform parent, string name, string product, UnityAction onClick)
        {
            var b = Btn(parent, name, onClick);
            // The Price label's LocalizedData ID is the product ID, for example
            // "packagecombo_removeads". onClick may be null, which Offer uses.
            SceneKit.Add<LocalizedData>(Label(b.transform, "Price").gameObject).ID = product;
            return b;
        }

        /// <summary>An inner popup of a screen, closed.</summary>
        static UIElementsGroup Group(Transform parent, string name)
        {
            return SceneKit.Make<UIElementsGroup>(name, parent);
        }

        static Text[] Digits(Transform parent)
        {
            // Always four labels, D0 to D3, each starting as "-". The lucky box and lucky wheel
            // use them for their free-in countdowns.
            var d = new Text[4];
            for (int i = 0; i < 4; i++)
            {
                d[i] = Label(parent, "D" + i, "-");
            }
            return d;
        }

        /// <summary>An offer card: buy button, sale badge and sale price with its buy button, sale countdown.</summary>
        static IAPUnit Offer(Transform parent, string name, string package, string sale, IAPType type, AirCraftKind plane)
        {
            var unit = SceneKit.Make<IAPUnit>(name, parent);
            unit.namePackage = package;
            unit.namePackageSaleOff = sale;
            unit.type = type;
            unit.typeAirCraft = plane;
            // Both buy buttons get no action here; the card holds them as buttonPurchase and
            // buttonPurchaseSaleOff.
            unit.buttonPurchase = Buy(unit.transform, "Buy", package, null);
            // The sale badge and the sale price panel (with its BuySale button) start hidden.
            unit.saleOffObj = Obj(unit.transform, "Sale", false);
            unit.prizeSaleOffObj = Obj(unit.transform, "SalePrice", false);
            unit.buttonPurchaseSaleOff = Buy(unit.prizeSaleOffObj.transform, "BuySale", sale, null);
            var time = SceneKit.Add<IAPTimeManager>(unit.gameObject);
            // The timer ID is "Sale" plus the card name, for example "SaleGemPack2", so two cards
            // with the same name would share one ID.
            time.uniqueID = "Sale" + name;
            time.timeText = Label(unit.transform, "SaleTime");
            // The countdown label starts hidden.
            time.timeText.gameObject.SetActive(false);
            unit.gameObject.SetActive(true);
            return unit;
        }

        // ---------------- the shop ----------------
        static void BuildShopGame(Transform main, GameObject pay)
        {
            var popup = PopupNamed("ShopGame");
            var shop = SceneKit.Add<ShopManager>(popup.gameObject);
            // The Shop root has no parent and is linked back to the popup through ShopGame.
            var root = SceneKit.Make<Shop>("Shop");
            root.ShopGame = popup.gameObject;
            SceneKit.On(root);
            // Every direct child of the Shop root is switched off as soon as the root is on.
            foreach (Transform unused in root.transform)
            {
                unused.gameObject.SetActive(false);
            }
            // PanelSpecialOffer is created hidden and not stored.
            Obj(canvas, "PanelSpecialOffer", false);

            var tabNames = new[] { "Stars", "Gems", "Packs" };
            var tabs = Obj(popup, "Tabs").transform;
            menu.TypesPackShop = new GameObject[3];
            menu.LightTypesPackShop = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // The index is copied per pass because every lambda would otherwise share i and
                // read it as 3 after the loop. Only index 0's light and page start active, so
                // Stars opens first.
                int tab = i;
                var b = Btn(tabs, tabNames[i], () => menu.TypePackShop(tab));
                menu.LightTypesPackShop[i] = Obj(b.transform, "Light", i == 0);
                menu.TypesPackShop[i] = Obj(popup, "Tab" + tabNames[i], i == 0);
            }

            var starTab = menu.TypesPackShop[0].transform;
            var stars = new Text[6];
            var gems = new Text[6];
            for (int i = 0; i < 6; i++)
            {
                int pack = i;
                // Button StarPack i calls shop.DoiGem(i); its Stars and Gems labels fill the
                // arrays given to the shop by field name.
                var b = Btn(starTab, "StarPack" + i, () => shop.DoiGem(pack));
                stars[i] = Label(b.transform, "Stars");
                gems[i] = Label(b.transform, "Gems");
            }
            Set(shop, "stars", stars);
            Set(shop, "gems", gems);

            // Gem packs: the first is bought through the shop; the others are offers with a sale
            // (their "_saleoff" products), rotated by the gem sale handler.
            var gemTab = menu.TypesPackShop[1];
            var gemSale = SceneKit.Add<GemUiIAPHandler>(gemTab);
            // Looked up with GetComponent rather than added, so an IAPManager must already be on
            // the gem tab; the loop below adds cards to its listIAP.
            var gemOffers = gemTab.GetComponent<IAPManager>();
            var received = new Text[6];
            // Pack 1 is a plain priced button for packagebuygem1 that calls shop.BuyIAP(0);
            // received[0] is its Gems label.
            received[0] = Label(Buy(gemTab.transform, "GemPack1", "packagebuygem1", () => shop.BuyIAP(0)).transform, "Gems");
            for (int i = 1; i < 6; i++)
            {
                // For i = 1 to 5 this gives cards GemPack2 to GemPack6, products packagebuygem2 to
                // packagebuygem6 and sale IDs such as packagebuygem2_saleoff. Every card is marked
                // IAPType.Other with plane F100.
                string id = "packagebuygem" + (i + 1);
                var unit = Offer(gemTab.transform, "GemPack" + (i + 1), id, id + "_saleoff", IAPType.Other, AirCraftKind.F100);
                received[i] = Label(unit.transform, "Gems");
                gemOffers.listIAP.Add(unit);
            }
            // The six Gems labels go to the shop's starsReceive field; index i is gem pack i + 1.
            Set(shop, "starsReceive", received);

            var packTab = menu.TypesPackShop[2].transform;
            // Pack 0 is the watch-ads button, with its gem label and time label; maxTime is set to
            // 600.
            shop.buttonWatchAds = Btn(packTab, "WatchAds", () => shop.BuyPackShop(0));
            shop.GemWatchAdsShop = Label(shop.buttonWatchAds.transform, "Gems");
            shop.textTime = Label(shop.buttonWatchAds.transform, "Time");
            shop.maxTime = 600;
            // packs and products are parallel arrays. Entry i makes button packs[i] for product
            // "packagecombo_" + products[i] and calls BuyPackShop(i + 1), so RemoveAds is
            // packagecombo_removeads and BuyPackShop(1). Both arrays must keep the same length and
            // order.
            var packs = new[] { "RemoveAds", "StarterPack", "SuperPower", "PowerUp", "MiniStarterPack", "NormalBox1", "NormalBox2", "EpicBox1", "EpicBox2", "SpinTicket1", "SpinTicket2" };
            var products = new[] { "removeads", "starterpack", "superpower", "powerup", "ministarterpacksaleoff", "normalbox1", "normalbox2", "epicbox1", "epicbox2", "spinticket1", "spinticket2" };
            var buttons = new Button[packs.Length];
            for (int i = 0; i < packs.Length; i++)
            {
                int pack = i + 1;
                buttons[i] = Buy(packTab, packs[i], "packagecombo_" + products[i], () => shop.BuyPackShop(pack));
            }
            // Only the first five buttons are stored, by fixed index, so reordering those entries
            // changes which field each one fills.
            shop.buttonRemoveAds = buttons[0];
            shop.buttonStarterPack = buttons[1];
            shop.buttonSupperStarterPack = buttons[2];
            shop.buttonPowerUp = buttons[3];
            shop.buttonMiniStarterPack = buttons[4];
            var trial = SceneKit.Make<BuyPlaneTry>("TrialPlane", packTab);
            // The trial card calls Buy(0) for F100 and Buy(1) for XP55; its Pack list is empty.
            Buy(trial.transform, "BuyF100", "packagebuyaircraft999", () => trial.Buy(0));
            Buy(trial.transform, "BuyXP55", "packagebuyaircraft1999", () => trial.Buy(1));
            trial.Pack = new GameObject[0];
            trial.gameObject.SetActive(true);
            // The pack tab's sale clock gets its text label.
            SceneKit.Child<ClockCountDown>(packTab, "SaleClock").text = Label(packTab, "SaleClockText");

            // The not-enough-gems popup and the gem exchange notice start hidden and have their
            // own close buttons; the exchange notice holds the stars label.
            shop.PopUpNotGem = Obj(popup, "PopUpNotGem", false);
            Btn(shop.PopUpNotGem.transform, "Close", () => shop.PopUpNotGem.SetActive(false));
            shop.PopUpNotificationDoiGem = Obj(popup, "PopUpNotificationDoiGem", false);
            shop.StarReceived = Label(shop.PopUpNotificationDoiGem.transform, "Stars");
            Btn(shop.PopUpNotificationDoiGem.transform, "Close", () => shop.PopUpNotificationDoiGem.SetActive(false));
            shop.PopUpNotificationPay = pay;
            CloseButton(popup);

            // The IAP book, opened by the menu's IAP button, which also shows the gem sale's dot.
            var notes = PopupNamed("Notes");
            var iapBook = notes.GetComponent<Popup>();
            var handler = SceneKit.Make<UiIAPHandler>("Book", notes);
            // Showing the book calls handler.ShowNotes and hiding it calls handler.OnHide.
            iapBook.OnShow.AddListener(handler.ShowNotes);
            iapBook.OnHide.AddListener(handler.OnHide);
            // Also fetched, not added: the card order below is the page order, on the assumption
            // that listIAP starts empty.
            var bookOffers = handler.GetComponent<IAPManager>();
            var pages = Obj(handler.transform, "Pages").transform;
            // Pages in order: StarterPack, SuperPower, F100 and Xp55; the last two are aircraft
            // offers.
            bookOffers.listIAP.Add(Offer(pages, "StarterPack", "packagecombo_starterpack", "packagecombo_starterpacksaleoff", IAPType.Other, AirCraftKind.GrummanF4FWildcat));
            bookOffers.listIAP.Add(Offer(pages, "SuperPower", "packagecombo_superpower", "packagecombo_superpowersaleoff", IAPType.Other, AirCraftKind.GrummanF6FHellcat));
            bookOffers.listIAP.Add(Offer(pages, "F100", "packagebuyaircraft999", "packagebuyaircraft999_saleoff", IAPType.AirCaft, AirCraftKind.F100));
            bookOffers.listIAP.Add(Offer(pages, "Xp55", "packagebuyaircraft1999", "packagebuyaircraft1999_saleoff", IAPType.AirCaft, AirCraftKind.Xp55));
            handler.allIAPPages = new GameObject[4];
            handler.bookFlip = SceneKit.Child<AutoFlip>(handler.transform, "Flip");
            handler.bookFlip.ControledBook = SceneKit.Add<Book>(handler.bookFlip.gameObject);
            handler.bookFlip.ControledBook.papers = new Paper[4];
            handler.actionButtons = new Button[4];
            var pageTabs = Obj(handler.transform, "PageTabs").transform;
            // For each page i, the card becomes allIAPPages[i] and the front of book paper i, and
            // tab Page i calls ShowSpecificPage(i).
            for (int i = 0; i < 4; i++)
            {
                int page = i;
                handler.allIAPPages[i] = bookOffers.listIAP[i].gameObject;
                handler.bookFlip.ControledBook.papers[i] = new Paper { Front = handler.allIAPPages[i] };
                handler.actionButtons[i] = Btn(pageTabs, "Page" + i, () => handler.ShowSpecificPage(page));
            }
            // Previous and Next get no action here.
            handler.previousBtn = Btn(handler.transform, "Previous", null);
            handler.nextBtn = Btn(handler.transform, "Next", null);
            // Exit closes the book through zui with the book's own Popup.
            handler.exitBtn = Btn(handler.transform, "Exit", () => zui.ClosePopup(iapBook));
            handler.gameObject.SetActive(true);

            var iap = SceneKit.Make<IAPComponent>("BtnNotes", main);
            iap.iapButton = SceneKit.Add<Button>(iap.gameObject);
            iap.Notes = iapBook;
            // The menu's IAP button is given the gem sale handler and a Dot that starts hidden.
            iap.gemIAP = gemSale;
            iap.dotShopNotify = Obj(iap.transform, "Dot", false);
            iap.gameObject.SetActive(true);
        }

        // ---------------- the starter pack ----------------
        static void BuildStarterPack(GameObject pay)
        {
            // The controller's own object serves as starterPacks, and it receives the shared
            // purchase notice.
            var offer = SceneKit.Make<StarterPack>("StartPack", canvas);
            offer.starterPacks = offer.gameObject;
            offer.PopUpNotificationPay = pay;
            offer.probabilityStarterPack = new[] { 1, 1 };
            // The time label sits inside the starter-pack button.
            offer.buttonStarterPack = Btn(offer.transform, "BtnStarterPack", offer.ButtonStarterPack);
            offer.timeStarerPack = Label(offer.buttonStarterPack.transform, "Time");

            var popup = PopupNamed("PanelStarterPack");
            // StarterPackBuySucces on the popup is linked back to the controller.
            var buy = SceneKit.Add<StarterPackBuySucces>(popup.gameObject);
            buy.starterPack = offer;
            offer.Pack = new GameObject[2];
            var products = new[] { "packagecombo_starterpacksaleoff", "packagecombo_superpowersaleoff" };
            // Pack0 and Pack1 start hidden; button i buys the sale product products[i] through
            // BuyStarterPack(i).
            for (int i = 0; i < 2; i++)
            {
                int pack = i;
                offer.Pack[i] = Obj(popup, "Pack" + i, false);
                Buy(offer.Pack[i].transform, "Buy", products[i], () => buy.BuyStarterPack(pack));
            }
            CloseButton(popup);
            // The controller is switched on only after both packs exist.
            offer.gameObject.SetActive(true);
        }

        // ---------------- the lucky box ----------------
        static void BuildLuckyBox(Transform main)
        {
            var popup = PopupNamed("PanelLuckyBox");
            SceneKit.Add<GetTimeHoldOnLuckyBox>(popup.gameObject);
            // The timer controllers sit on a holder under the canvas, not in the popup. The holder
            // is switched on at the end, once every field below is set.
            var holder = SceneKit.Make<TimerLuckyBox>("LuckyBox", canvas).gameObject;
            var box = SceneKit.Add<TimerLuckyBoxInterface>(holder);
            // Resources.Load returns null when no asset named DataLuckyBox exists.
            box.data = Resources.Load<DataLuckyBoxManager>("DataLuckyBox");
            box.groupLuckyBox = popup.gameObject;
            // The box counts are refreshed each time the popup is shown.
            popup.GetComponent<Popup>().OnShow.AddListener(box.UpdateNumberLuckyBoxBoth);
            Btn(main, "BtnLuckyBox", () => zui.OpenPopup(popup.GetComponent<Popup>()));

            // Normal and epic columns each get a skeleton, a free count and a free-open button;
            // only the normal one has FreeIn digits.
            var normal = Obj(popup, "Normal").transform;
            box.skeBoxNormal = SceneKit.Child<SkeletonGraphic>(normal, "Skeleton");
            box.txtNumberFreeNormalBox = Label(normal, "Count");
            box.btnOpenNormalBoxFree = Btn(normal, "Open", box.OnClickNormalBox);
            box.txtDigitFreeLuckyBoxNormal = Digits(Obj(normal, "FreeIn").transform);
            var epic = Obj(popup, "Epic").transform;
            box.skeEpicNormal = SceneKit.Child<SkeletonGraphic>(epic, "Skeleton");
            box.txtNumberFreeEpicBox = Label(epic, "Count");
            box.btnOpenEpicBoxFree = Btn(epic, "Open", box.OnClickEpicBox);

            var buyNormal = Group(popup, "PanelNormalBox");
            box.panelNormalBox = buyNormal.gameObject;
            // Opening and closing each flip the group's visibility once, so the Buy and Close
            // buttons must stay paired or the group would be left in the wrong state.
            box.btnOpenPopupNormalBox = Btn(normal, "Buy", () => { buyNormal.SwitchVisibility(); box.OpenPopUp(); });
            Btn(buyNormal.transform, "ByStars", box.OnClickBuyNormalBoxByStars);
            Buy(buyNormal.transform, "ByIAP", "packagecombo_normalbox1", box.PurchaseLuckyBoxNormal);
            box.btnViewAdsFreeNormalBox = Btn(buyNormal.transform, "WatchAds", box.OnClickViewAdsGetFreeNormalBox);
            box.txtTimerAdsNormalBox = Label(box.btnViewAdsFreeNormalBox.transform, "Time");
            Btn(buyNormal.transform, "Close", () => { buyNormal.SwitchVisibility(); box.ClosePopup(); });
            var buyEpic = Group(popup, "PanelEpicBox");
            box.panelEpicBox = buyEpic.gameObject;
            box.btnOpenPopupEpicBox = Btn(epic, "Buy", () => { buyEpic.SwitchVisibility(); box.OpenPopUp(); });
            Btn(buyEpic.transform, "ByGems", box.OnClickBuyEpicBoxByGems);
            Buy(buyEpic.transform, "ByIAP", "packagecombo_epicbox1", box.PurchaseLuckyBoxEpic);
            Btn(buyEpic.transform, "Close", () => { buyEpic.SwitchVisibility(); box.ClosePopup(); });
            // The not-enough-money group has no opening button here. Its Shop button goes to
            // ClosePopupEnoughMoneyAndOpenShop, and its Close flips visibility like the others.
            var notEnough = Group(popup, "PanelNotEnoughMoney");
            box.panelNotEnoughMoney = notEnough.gameObject;
            Btn(notEnough.transform, "Shop", box.ClosePopupEnoughMoneyAndOpenShop);
            Btn(notEnough.transform, "Close", () => { notEnough.SwitchVisibility(); box.ClosePopup(); });

            box.panelRewardLuckyBox = Group(popup, "PanelReward");
            var reward = SceneKit.Add<LuckyBoxRewardUI>(box.panelRewardLuckyBox.gameObject);
            // Showing the reward panel triggers AutoSelectLuckyBox.
            box.panelRewardLuckyBox.OnShow.AddListener(reward.AutoSelectLuckyBox);
            reward.listUI = new List<LuckyBoxShowRewardUIChild>();
            // Six slots, Slot0 to Slot5, each with an Icon and a Value label, in listUI order.
            for (int i = 0; i < 6; i++)
            {
                var slot = SceneKit.Child<LuckyBoxShowRewardUIChild>(reward.transform, "Slot" + i);
                slot.icon = SceneKit.Child<Image>(slot.transform, "Icon");
                slot.value = Label(slot.transform, "Value");
                reward.listUI.Add(slot);
            }
            reward.btnClaim = Btn(reward.transform, "Claim", reward.OnClickClaimReward);
            CloseButton(popup);
            holder.SetActive(true);
        }

        // ---------------- the lucky wheel ----------------
        static void BuildLuckyWheel(Transform main)
        {
            var popup = PopupNamed("PanelLuckyWheel");
            // The manager and both wheel timers sit on the popup itself.
            var manager = SceneKit.Add<LuckyWheelManager>(popup.gameObject);
            SceneKit.Add<TimerLuckyWheelFree>(popup.gameObject);
            var spin = SceneKit.Add<TimerLuckyWheelFreeInterface>(popup.gameObject);
            Btn(main, "BtnLuckyWheel", () => zui.OpenPopup(popup.GetComponent<Popup>()));

            var wheel = SceneKit.Child<I2.MiniGames.PrizeWheel>(popup, "Wheel");
            // File.ReadAllText throws if LuckyWheel.json is missing. The same text is applied to
            // both the manager and the wheel.
            var slots = File.ReadAllText(Path.Combine(Resources.Folder, "LuckyWheel.json"));
            UnityJson.Populate(slots, manager);
            UnityJson.Populate(slots, wheel);
            // Both listen to the end of a round; the stop handler ignores the prize index.
            wheel.onRoundEnd.AddListener(manager.CollectReward);
            wheel.onRoundEnd.AddListener(i => spin.WheelStop());
            // The manager and the spin timer share this one wheel.
            manager._Game = spin.wheelGame = wheel;
            var clock = SceneKit.Child<AnimClockDecorationWheel>(popup, "Clock");
            clock.target = wheel.transform;
            clock.events = new UnityEvent();

            // The free and watch-ads buttons get no action here.
            spin.buttonClaim = Btn(popup, "BtnFree", null);
            spin.btnWatchAdsWheel = Btn(popup, "BtnWatchAds", null);
            Btn(popup, "BtnTicket", spin.TicketWheel);
            Btn(popup, "BtnStars", spin.SpendStarWheel);
            Buy(popup, "BtnBuyTicket", "packagecombo_spinticket1", spin.PurchaseTicket);
            spin.txtNumberTicketSpin = Label(popup, "Tickets");
            spin.txtTime = Digits(Obj(popup, "FreeIn").transform);
            spin.uiSliderSwitchLuckyWheel = SceneKit.Child<Slider>(popup, "Lever");
            // Moving the lever calls HandleSliderSwitchLuckyWheel. Releasing the pointer, caught
            // by the EventTrigger's PointerUp entry, calls HandleSliderSwitchLuckyWheelUp.
            spin.uiSliderSwitchLuckyWheel.onValueChanged.AddListener(spin.HandleSliderSwitchLuckyWheel);
            var letGo = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
            letGo.callback.AddListener(data => spin.HandleSliderSwitchLuckyWheelUp());
            SceneKit.Add<EventTrigger>(spin.uiSliderSwitchLuckyWheel.gameObject).triggers.Add(letGo);
            spin.lightButton = SceneKit.Many<GameObject>("Light", 3, popup);
            // The navigation lock starts hidden and gets a DOTweenAnimation.
            spin.lockNavigationObj = Obj(popup, "LockNavigation", false);
            SceneKit.Add<DOTweenAnimation>(spin.lockNavigationObj);
            spin.skeGraphicDenSang = SceneKit.Child<SkeletonGraphic>(popup, "Lamps");
            spin.popupNotEnoughMoney = Group(popup, "PopupNotEnoughMoney");
            Btn(spin.popupNotEnoughMoney.transform, "Shop", spin.ClosePopupEnoughMoneyAndOpenShop);
            // As with the lucky box, Close flips the group's visibility and then calls
            // spin.ClosePopUp.
            Btn(spin.popupNotEnoughMoney.transform, "Close", () => { spin.popupNotEnoughMoney.SwitchVisibility(); spin.ClosePopUp(); });
            spin.popupNotEnoughTicket = Group(popup, "PopupNotEnoughTicket");
            Buy(spin.popupNotEnoughTicket.transform, "Buy", "packagecombo_spinticket1", spin.PurchaseTicket);
            Btn(spin.popupNotEnoughTicket.transform, "Close", () => { spin.popupNotEnoughTicket.SwitchVisibility(); spin.ClosePopUp(); });
            // The reward popup starts hidden; its icon and close button are inside it.
            manager.popupRewardSpin = Obj(popup, "RewardSpin", false);
            manager.iconReawardSpin = SceneKit.Child<Image>(manager.popupRewardSpin.transform, "Icon");
            Btn(manager.popupRewardSpin.transform, "Close", () => manager.popupRewardSpin.SetActive(false));
            // The wheel's own Close calls spin.ClosePopupLuckySpin, not zui.
            Btn(popup, "Close", spin.ClosePopupLuckySpin);
        }

        // ---------------- the play-time reward ----------------
        static void BuildOnlineReward(Transform main)
        {
            var popup = PopupNamed("PanelOnlineReward");
            // The controller lives on the canvas, outside its popup.
            var reward = SceneKit.Make<OnlineReward>("OnlineReward", canvas);
            SceneKit.Add<SetLanguageOnlineReward>(popup.gameObject).onlineReward = reward;
            reward.PopUp = popup.gameObject;
            // MainMenu must already contain BtnOnlineReward; otherwise Find returns null and
            // GetComponent throws.
            reward.Btn_OnlineReward = main.Find("BtnOnlineReward").GetComponent<Button>();
            reward.notifine = SceneKit.Make<Image>("Badge", reward.Btn_OnlineReward.transform);
            reward.textTimeReward = Label(popup, "Time");
            // Four slots: slot i's button calls Claim(i) and starts non-interactable, and its Text
            // label goes to textDoneClaim[i].
            reward.buttonClaim = new Button[4];
            var done = new Text[4];
            for (int i = 0; i < 4; i++)
            {
                int slot = i;
                reward.buttonClaim[i] = Btn(popup, "Claim" + i, () => reward.Claim(slot));
                reward.buttonClaim[i].interactable = false;
                done[i] = Label(reward.buttonClaim[i].transform, "Text");
            }
            // textDoneClaim, isClaimed and timeToReward are indexed by slot, so each needs four
            // entries. isClaimed starts all false, and slot 0 to 3 wait 300, 900, 1800 and 3600.
            Set(reward, "textDoneClaim", done);
            Set(reward, "isClaimed", new bool[4]);
            Set(reward, "timeToReward", new[] { 300, 900, 1800, 3600 });
            CloseButton(popup);
            reward.gameObject.SetActive(true);
        }
    }
}
