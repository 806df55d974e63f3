/*
 * Checks the menu's shop and reward screens by driving them with Play commands and measuring what
 * changed. Wallet takes a six-slot snapshot: stars, gems, normal box tickets, epic box tickets,
 * spin tickets and the total of all power-ups. Gained subtracts an earlier snapshot slot by slot.
 * A purchase is reported unpaid unless a test sets InAppPurchasing.TestPays to accept it. Timers
 * are tested by saving times relative to now with Now and restarting, through RestartWith when the
 * running game would overwrite the saved value on quitting. The screen is read through Line, and
 * Active tells whether an object is present.
 */
using System;
using System.Linq;
using EasyMobile;
using Elite.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The menu's shop and reward screens. Purchases pay only where a test says so.</summary>
    public class ShopTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each one starts from a fresh game.
        /// </summary>
        public ShopTests() { Play.Fresh(); }

        static GameUnit Unit => GameUnit.Instance;
        /// <summary>
        /// The order fixes the indexes that the theory rows, Drawn and the wheel's mapping rely on:
        /// 0 stars, 1 gems, 2 normal box tickets, 3 epic box tickets, 4 spin tickets, 5 the sum of
        /// every power-up kind.
        /// </summary>
        static int[] Wallet() => new[] { Unit.StarNumber, Unit.GemNumber, Unit.NormalBoxTicketNumber, Unit.EpicBoxTicketNumber, Unit.SpinTicketNumber,
            Enum.GetValues(typeof(PowerUpKind)).Cast<PowerUpKind>().Sum(k => PowerUpHandler.Instance.GetPowerUp(k).remainNumber) };
        /// <summary>
        /// Zip pairs the slots by position. For example, one normal ticket used gives -1 at index
        /// 2.
        /// </summary>
        static int[] Gained(int[] before) => Wallet().Zip(before, (a, b) => a - b).ToArray();

        /// <summary>What `show` prints for the object at the path, or null when it is not shown.</summary>
        static string Line(string path) =>
            Host.Player.ShowLines().FirstOrDefault(l => l.StartsWith(path + ": "))?.Substring(path.Length + 2);
        /// <summary>
        /// Unity's GameObject.Find returns only active objects, so this is false for an object that
        /// is hidden or absent.
        /// </summary>
        static bool Active(string path) => GameObject.Find(path) != null;
        /// <summary>
        /// The "O" round-trip format is written for a time that many seconds from now. Negative
        /// values put it in the past.
        /// </summary>
        static string Now(double seconds) => DateTime.Now.AddSeconds(seconds).ToString("O");
        /// <summary>Quits, writes saved values the running game would overwrite on quitting, starts again.</summary>
        static void RestartWith(Action write) { Engine.Quit(); write(); Play.Restart(); }

        // ---------------- 1, 2: exchange and free gems ----------------
        [Fact]
        public void ExchangeTradesGemsForStarsAndRefusesWithTooFew()
        {
            // 60 gems are added and StarPack1 costs 50, leaving 10 gems and 5500 stars.
            Play.Run("call GameUnit.AddGem 60", "click Canvas/MainMenu/BtnShop", "click Canvas/ShopGame/TabStars/StarPack1");
            Assert.Equal(new[] { 5500, 10 }, new[] { Unit.StarNumber, Unit.GemNumber });
            Assert.Equal("\"5500\"", Line("Canvas/ShopGame/PopUpNotificationDoiGem/Stars"));
            // A second click with 10 gems left changes nothing and opens the not-enough-gems
            // popup.
            Play.Run("click Canvas/ShopGame/TabStars/StarPack1");
            Assert.Equal(new[] { 5500, 10 }, new[] { Unit.StarNumber, Unit.GemNumber });
            Assert.True(Active("Canvas/ShopGame/PopUpNotGem"));
        }

        [Fact]
        public void FreeGemsLockTheButtonWithACountdownUntilTheCooldownEnds()
        {
            const string ads = "Canvas/ShopGame/TabPacks/WatchAds";
            Play.Run("click Canvas/MainMenu/BtnShop", "click Canvas/ShopGame/Tabs/Packs", "click " + ads, "wait 0.5");
            // One watched ad pays 10 gems.
            Assert.Equal(10, Unit.GemNumber);
            Assert.Equal("[button, not interactable]", Line(ads));
            // The cooldown is ten minutes, shown as 10:00 or 09:5x depending on how much time
            // passed before the read.
            Assert.Matches("\"(10:00|09:5\\d)\"", Line(ads + "/Time"));
            Play.Run("click " + ads);
            Assert.Equal(10, Unit.GemNumber);

            // The reward time is set 601 seconds back, past the 600-second cooldown, in the
            // yyyy/MM/dd HH:mm:ss form this value is saved in.
            ClientDataCache.DateTimeGetReward = DateTime.Now.AddSeconds(-601).ToString("yyyy/MM/dd HH:mm:ss");
            Play.Restart();
            Play.Run("click Canvas/MainMenu/BtnShop", "click Canvas/ShopGame/Tabs/Packs", "wait 0.5");
            // After the restart the button is usable again and the countdown is gone.
            Assert.Equal("[button]", Line(ads));
            Assert.Null(Line(ads + "/Time"));
        }

        // ---------------- 3: purchases ----------------
        [Fact]
        public void UnpaidPurchasesGrantNothing()
        {
            var before = Wallet();
            int clicks = 0, unpaid = 0;
            foreach (var tab in new[] { "Gems", "Packs" })
            {
                Play.Run("click Canvas/MainMenu/BtnShop", "click Canvas/ShopGame/Tabs/" + tab);
                // Collects every interactable button on the tab except WatchAds, which pays
                // without a purchase. Each becomes a click on the path before the first ':'.
                var offers = Host.Player.ShowLines().Where(l => l.StartsWith("Canvas/ShopGame/Tab" + tab) && l.EndsWith("[button]") && !l.Contains("WatchAds"))
                    .Select(l => "click " + l.Substring(0, l.IndexOf(':'))).ToArray();
                clicks += offers.Length;
                // Counts the IAP log lines that report a purchase as unpaid.
                unpaid += Play.Run(offers.Append("wait 0.5").ToArray()).Count(l => l.StartsWith("[IAP] purchase") && l.EndsWith(": unpaid"));
            }
            // The two tabs hold 19 offers, and each click must have been refused as unpaid.
            Assert.Equal(19, clicks);
            Assert.Equal(clicks, unpaid);
            // new int[6] is all zeros, so nothing in the wallet changed.
            Assert.Equal(new int[6], Gained(before));
            Assert.Equal("[button]", Line("Canvas/ShopGame/TabPacks/StarterPack"));
            Assert.Equal(0, ClientDataCache.CheckRemoveAds);
            // With nothing paid, the starter pack stays on sale, ads are not removed and only the
            // first plane is unlocked.
            Assert.Equal(1, AirCraftHandler.Instance.GetAllAirCraft().Count(a => a.isUnlocked));
        }

        [Theory]
        [InlineData("Gems", "GemPack1", 0, 100, 0, 0, 0, 0)]
        [InlineData("Packs", "RemoveAds", 20000, 0, 0, 0, 0, 0)]
        [InlineData("Packs", "StarterPack", 30000, 300, 0, 0, 0, 0)]
        [InlineData("Packs", "SuperPower", 0, 500, 0, 3, 5, 0)]
        [InlineData("Packs", "PowerUp", 0, 0, 0, 0, 0, 12)]
        [InlineData("Packs", "MiniStarterPack", 20000, 0, 3, 0, 0, 0)]
        [InlineData("Packs", "NormalBox1", 0, 0, 10, 0, 0, 0)]
        [InlineData("Packs", "EpicBox1", 0, 0, 0, 5, 0, 0)]
        [InlineData("Packs", "SpinTicket1", 0, 0, 0, 0, 12, 0)]
        public void PaidShopPurchasesGrantWhatTheTableSays(string tab, string offer, params int[] gained)
        {
            // Accepts every product id, so each purchase pays.
            InAppPurchasing.TestPays = id => true;
            Play.Run("click Canvas/MainMenu/BtnShop", "click Canvas/ShopGame/Tabs/" + tab);
            var before = Wallet();
            Play.Run($"click Canvas/ShopGame/Tab{tab}/{offer}", "wait 0.5");
            // gained lists the wallet's six slots in order. For example, SuperPower adds 500 gems,
            // 3 epic boxes and 5 spin tickets.
            Assert.Equal(gained, Gained(before));
        }

        [Fact]
        public void PaidOneTimePacksAndPlanesGreyOutForGood()
        {
            InAppPurchasing.TestPays = id => true;
            string[] packs = { "RemoveAds", "StarterPack", "SuperPower", "MiniStarterPack" };
            Play.Run("click Canvas/MainMenu/BtnShop", "click Canvas/ShopGame/Tabs/Packs");
            // Buys the four one-time packs and the trial plane in one run, then waits for the
            // purchases to settle.
            Play.Run(packs.Select(p => "click Canvas/ShopGame/TabPacks/" + p).Append("click Canvas/ShopGame/TabPacks/TrialPlane/BuyF100").Append("wait 0.5").ToArray());
            Assert.All(packs, p => Assert.Equal("[button, not interactable]", Line("Canvas/ShopGame/TabPacks/" + p)));
            Play.Run("click Canvas/ShopGame/Close", "click Canvas/MainMenu/BtnNotes", "click Canvas/Notes/Book/Pages/Xp55/Buy", "wait 0.5");
            Assert.Equal("[button, not interactable]", Line("Canvas/Notes/Book/Pages/Xp55/Buy"));
            // These purchases together leave every aircraft unlocked.
            Assert.True(AirCraftHandler.Instance.IsUnlockAllAircaft());
            Assert.Equal(1, ClientDataCache.CheckRemoveAds);

            // The greyed-out packs must stay that way after a restart, while repeatable offers
            // such as NormalBox1 stay usable. The Notes button is then hidden.
            Play.Restart();
            Play.Run("click Canvas/MainMenu/BtnShop", "click Canvas/ShopGame/Tabs/Packs");
            Assert.All(packs, p => Assert.Equal("[button, not interactable]", Line("Canvas/ShopGame/TabPacks/" + p)));
            Assert.Equal("[button]", Line("Canvas/ShopGame/TabPacks/NormalBox1"));
            Assert.False(Active("Canvas/MainMenu/BtnNotes"));
        }

        // ---------------- 4: sale offers ----------------
        [Fact]
        public void GemSaleRunsFromLevelTenAndTheShopOpensAfterARestart()
        {
            const string sale = "Canvas/ShopGame/TabGems/GemPack4/SaleTime";
            // Level 9 is one short of the level at which the gem sale starts.
            ClientDataCache.LevelHighestNormalMode = 9;
            Play.Run("click Canvas/Header/AddGem", "wait 0.2");
            Assert.Null(Line(sale));
            Play.Run("click Canvas/ShopGame/Close");
            ClientDataCache.LevelHighestNormalMode = 10;
            Play.Run("click Canvas/Header/AddGem", "wait 0.2");
            // At level 10 the sale runs for twelve hours, so the countdown reads 11:59:5x, and its
            // sale button replaces the normal Buy.
            Assert.Matches("\"11:59:5\\d\"", Line(sale));
            Assert.Equal("[button]", Line("Canvas/ShopGame/TabGems/GemPack4/SalePrice/BuySale"));
            Assert.Null(Line("Canvas/ShopGame/TabGems/GemPack4/Buy"));
            InAppPurchasing.TestPays = id => true;
            Play.Run("click Canvas/ShopGame/TabGems/GemPack4/SalePrice/BuySale", "wait 0.5");
            // The sale pack pays 1500 gems.
            Assert.Equal(1500, Unit.GemNumber);

            Play.Restart();
            Assert.Empty(Engine.Errors);
            // After the restart the game reports no errors and the Notes button shows its dot.
            Assert.True(Active("Canvas/MainMenu/BtnNotes/Dot"));
            Play.Run("click Canvas/Header/AddGem", "wait 0.2");
            // The sale carries over the restart with its countdown still in its first minute.
            Assert.Matches("\"11:59:\\d\\d\"", Line(sale));

            // a close saves the sale's start: counting down in step with the clock leaves it where it was
            Play.Run("click Canvas/ShopGame/Close");
            var start = DateTime.Parse(ClientDataCache.GetLastTimeWithId("SaleGemPack4"));
            Play.Run("click Canvas/Header/AddGem", "wait 0.1");
            // A real two-second sleep moves the clock on while the game's own wait also runs two
            // seconds, so the two stay in step.
            System.Threading.Thread.Sleep(2000);
            Play.Run("wait 2", "click Canvas/ShopGame/Close");
            // The saved start may not move back by a second or more.
            Assert.True(DateTime.Parse(ClientDataCache.GetLastTimeWithId("SaleGemPack4")) > start.AddSeconds(-1));
        }

        [Fact]
        public void GemSaleMovesOnePackOnceItsDaysHavePassed()
        {
            // At level 12, with the last gem sale begun 60 hours ago, a new sale is due.
            ClientDataCache.LevelHighestNormalMode = 12;
            ClientDataCache.LastDaySaleGem = Now(-60 * 3600);
            Play.Run("click Canvas/Header/AddGem", "wait 0.2");
            // Range(2, 5) checks packs 2 to 6. Exactly one must be on sale, and it must be pack 3
            // or 5.
            var onSale = Enumerable.Range(2, 5).Where(n => Line($"Canvas/ShopGame/TabGems/GemPack{n}/SaleTime") != null).ToArray();
            Assert.Single(onSale);
            Assert.Contains(onSale[0], new[] { 3, 5 });
        }

        [Theory]
        [InlineData(-2 * 3600, "\"09:59:5\\d\"")]
        [InlineData(-26 * 3600, null)]
        [InlineData(-73 * 3600, "\"11:59:5\\d\"", true)]
        [InlineData(-97 * 3600, null)]
        public void BookShowsTheLevelsPageWithItsSaleByTheDayRule(int startedAgo, string countdown, bool turnsPagesWhenAsked = false)
        {
            ClientDataCache.LevelHighestNormalMode = 15;
            ClientDataCache.SetLastTimeWithId("SaleF100", Now(startedAgo));
            Play.Run("click Canvas/MainMenu/BtnNotes", "wait 0.2");
            // At level 15 the book opens at page index 2, on the F100 page.
            Assert.Equal(2, UiIAPHandler.PageIndex);
            // While the sale runs, the normal Buy button is hidden. Without a sale it is plain and
            // usable.
            Assert.Equal(countdown == null ? "[button]" : null, Line("Canvas/Notes/Book/Pages/F100/Buy"));
            if (countdown != null) Assert.Matches(countdown, Line("Canvas/Notes/Book/Pages/F100/SaleTime"));
            Assert.Null(Line("Canvas/Notes/Book/Pages/StarterPack/SaleTime"));
            if (!turnsPagesWhenAsked) return;

            // reopened with automatic turning after a page turned by hand, the book turns by itself;
            // closed while turning, the old turns stop: the reopened book turns a page each 5.5 s up
            // to the last (5, 10.5 and 16 s) and rests there until its way back starts (26.5 s)
            string[] reopenTurning = { "click Canvas/Notes/Book/Exit", "call UiIAPHandler.AutoChangePage true", "click Canvas/MainMenu/BtnNotes" };
            var book = UnityEngine.Object.FindObjectOfType<Book>();
            // The page is first turned by hand with the Page3 tab, then the book is reopened with
            // automatic turning and watched for 6 seconds.
            Play.Run(reopenTurning.Prepend("click Canvas/Notes/Book/PageTabs/Page3").Append("wait 6").ToArray());
            // Only the turn at 5 seconds has happened, so the book is on paper 1.
            Assert.Equal(1, book.CurrentPaper);
            Play.Run(reopenTurning.Append("wait 22").ToArray());
            // After 22 seconds the book has reached paper 3 and is not yet on its way back.
            Assert.Equal(3, book.CurrentPaper);
            Play.Run("click Canvas/Notes/Book/Exit");
        }

        // ---------------- 5: starter pack ----------------
        [Fact]
        public void StarterPackRollsAPackShowsItsCountdownAndBuyingGrantsAndHidesIt()
        {
            // A new starter pack offer runs for twelve hours.
            Assert.Matches("\"11:59:5\\d\"", Line("Canvas/StartPack/BtnStarterPack/Time"));
            // RandomPack is 0 or 1, so 1 - pack names the other pack, which must stay hidden.
            int pack = ClientDataCache.RandomPack;
            Play.Run("click Canvas/StartPack/BtnStarterPack");
            Assert.True(Active("Canvas/PanelStarterPack/Pack" + pack));
            Assert.False(Active("Canvas/PanelStarterPack/Pack" + (1 - pack)));
            Play.Run("click Canvas/PanelStarterPack/Pack" + pack + "/Buy", "wait 0.5");
            // Unpaid, the click grants nothing.
            Assert.Equal(0, Unit.StarNumber);

            InAppPurchasing.TestPays = id => true;
            var before = Wallet();
            Play.Run("click Canvas/PanelStarterPack/Pack" + pack + "/Buy", "wait 0.5");
            // Pack 0 pays 30000 stars and 300 gems. Pack 1 pays 500 gems, 3 epic boxes and 5 spin
            // tickets, the same as the shop's StarterPack and SuperPower rows.
            Assert.Equal(pack == 0 ? new[] { 30000, 300, 0, 0, 0, 0 } : new[] { 0, 500, 0, 3, 5, 0 }, Gained(before));
            Assert.False(Active("Canvas/StartPack"));
            Assert.False(Active("Canvas/PanelStarterPack"));
            Assert.True(Active("Canvas/PopUpNotificationPay"));
            Play.Restart();
            // Once bought, the starter pack stays hidden after a restart.
            Assert.False(Active("Canvas/StartPack"));
        }

        [Fact]
        public void StarterPackRollDrawsEitherPackOncePerDay()
        {
            var seen = new bool[2];
            for (int i = 0; i < 20; i++)
            {
                // Dating the last day to yesterday makes each restart a new day and draws the pack
                // again. Twenty draws should show both packs.
                ClientDataCache.LastDateTime = DateTime.Now.AddDays(-1).ToLongDateString();
                Play.Restart();
                seen[ClientDataCache.RandomPack] = true;
            }
            Assert.Equal(new[] { true, true }, seen);
            int pack = ClientDataCache.RandomPack;
            // A restart on the same day, a minute later, keeps the pack, and the countdown has
            // moved on to 11:58.
            Play.Run("wait 60");
            Play.Restart();
            Assert.Equal(pack, ClientDataCache.RandomPack);
            Assert.Matches("\"11:58:\\d\\d\"", Line("Canvas/StartPack/BtnStarterPack/Time"));
        }

        // ---------------- 6: lucky box ----------------
        const string Box = "Canvas/PanelLuckyBox/";
        /// <summary>
        /// Reads up to six slot values, skips slots that are not shown, strips the quotes and
        /// parses the number.
        /// </summary>
        static int[] Slots() => Enumerable.Range(0, 6).Select(i => Line(Box + "PanelReward/Slot" + i + "/Value"))
            .Where(v => v != null).Select(v => int.Parse(v.Trim('"'))).ToArray();
        /// <summary>Stars, gems and power-ups gained: a box's draws are all of these.</summary>
        static int Drawn(int[] before) { var g = Gained(before); return g[0] + g[1] + g[5]; }

        [Fact]
        public void BoxesOpenWithATicketOrForStarsOrGemsAndCreditTheirDraws()
        {
            Play.Run("click Canvas/MainMenu/BtnLuckyBox");
            // The game starts with one normal box ticket.
            Assert.Equal("\"x1\"", Line(Box + "Normal/Count"));
            var before = Wallet();
            Play.Run("click " + Box + "Normal/Open", "wait 2");
            Assert.Equal(3, Slots().Length);
            Assert.Equal(Slots().Sum(), Drawn(before));
            // Opening with the ticket uses it: -1 at index 2.
            Assert.Equal(-1, Gained(before)[2]);

            Play.Run("click " + Box + "PanelReward/Claim", "click " + Box + "Normal/Buy", "click " + Box + "PanelNormalBox/ByStars");
            // With no stars, buying a normal box opens the not-enough-money panel.
            Assert.True(Active(Box + "PanelNotEnoughMoney"));
            Play.Run("click " + Box + "PanelNotEnoughMoney/Close", "call GameUnit.AddStar 4000", "call GameUnit.AddGem 200");
            before = Wallet();
            Play.Run("click " + Box + "PanelNormalBox/ByStars", "wait 2");
            Assert.Equal(3, Slots().Length);
            // The normal box costs 4000 stars, so the draws gained minus that cost equal the slot
            // sum minus 4000.
            Assert.Equal(Slots().Sum() - 4000, Drawn(before));
            before = Wallet();
            Play.Run("click " + Box + "PanelReward/Claim", "click " + Box + "Epic/Buy", "click " + Box + "PanelEpicBox/ByGems", "wait 2");
            Assert.Equal(6, Slots().Length);
            // The epic box costs 200 gems and draws six slots.
            Assert.Equal(Slots().Sum() - 200, Drawn(before));
            Assert.False(Active(Box + "PanelNotEnoughMoney"));

            // a draw of the table's epic-box reward adds epic boxes
            foreach (var row in TimerLuckyBoxInterface.Instance.data.dataNormalBox) row.typeReward = DataLuckyBoxManager.LuckyBoxRewardData.SpinReward.EpicBox;
            before = Wallet();
            Play.Run("click " + Box + "PanelReward/Claim", "call GameUnit.AddNormalBox 1", "click " + Box + "Normal/Open", "wait 2");
            // The epic boxes gained, index 3, equal the sum of the slot values.
            Assert.Equal(Slots().Sum(), Gained(before)[3]);
        }

        [Fact]
        public void NormalBoxDrawsFollowTheirWeights()
        {
            var box = UnityEngine.Object.FindObjectOfType<TimerLuckyBoxInterface>();
            var weights = box.data.dataNormalBox.Select(d => d.probability).ToArray();
            var counts = new int[weights.Length];
            // Draws 2000 keys straight from the box and counts each index.
            for (int i = 0; i < 2000; i++) counts[box.GetKeyStoreNormalBox()]++;
            // Each count must fall within 14 to 26 times its weight. That range is centred on 20 ×
            // weight, which is 2000 × weight / 100, so the check assumes the weights total 100.
            for (int i = 0; i < counts.Length; i++) Assert.InRange(counts[i], 14 * weights[i], 26 * weights[i]);
        }

        [Fact]
        public void FreeNormalBoxComesOnceWhenItsCooldownEnds()
        {
            // the half-hour cooldown ended while away, then while playing; a restart after either grants no more
            Action ended = () => PlayerPrefs.SetString("TimerLuckyBox", Now(-1801));
            RestartWith(() => { PlayerPrefs.SetInt("FirstOpenLuckyBox", 1); ended(); });
            // A cooldown that ended while away adds one ticket to the one the game starts with.
            Assert.Equal(2, Unit.NormalBoxTicketNumber);
            RestartWith(ended);
            // Saving the same ended time again grants nothing more.
            Assert.Equal(2, Unit.NormalBoxTicketNumber);

            // 1790 seconds ago leaves 10 seconds of cooldown, with the game marked as still
            // counting down.
            RestartWith(() => { PlayerPrefs.SetString("TimerLuckyBox", Now(-1790)); PlayerPrefs.SetInt("CHECK_TIME_END_LUCKY_BOX", 1); });
            Play.Run("wait 5");
            Assert.Equal(2, Unit.NormalBoxTicketNumber);
            Play.Run("wait 6");
            // After 11 seconds, past the remaining 10, one ticket is granted while playing.
            Assert.Equal(3, Unit.NormalBoxTicketNumber);
            RestartWith(ended);
            Play.Run("wait 1");
            // A restart after a cooldown that ended while playing adds no second ticket.
            Assert.Equal(3, Unit.NormalBoxTicketNumber);
        }

        [Fact]
        public void WatchedAdOpensOneFreeBoxPerCooldown()
        {
            // The starting ticket is used first, so the ad option is reached with no ticket left.
            Play.Run("click Canvas/MainMenu/BtnLuckyBox", "click " + Box + "Normal/Open", "wait 2", "click " + Box + "PanelReward/Claim", "click " + Box + "Normal/Buy");
            var before = Wallet();
            Play.Run("click " + Box + "PanelNormalBox/WatchAds", "wait 2");
            Assert.Equal(3, Slots().Length);
            // The ad-paid box draws three slots and costs nothing.
            Assert.Equal(Slots().Sum(), Drawn(before));
            Play.Run("click " + Box + "PanelReward/Claim", "click " + Box + "Normal/Buy", "wait 1");
            Assert.Equal("[button, not interactable]", Line(Box + "PanelNormalBox/WatchAds"));
            // The ad then locks for the thirty-minute cooldown, shown as 29:5x.
            Assert.Matches("\"29:5\\d\"", Line(Box + "PanelNormalBox/WatchAds/Time"));
        }

        // ---------------- 7: lucky wheel ----------------
        const string Wheel = "Canvas/PanelLuckyWheel/";
        /// <summary>
        /// Reads the four digit labels D0 to D3, without their quotes. A digit that is not shown
        /// gives null.
        /// </summary>
        static string[] Digits(string path) => Enumerable.Range(0, 4).Select(i => Line(path + "/D" + i)?.Trim('"')).ToArray();

        /// <summary>Spins with the button and checks the slot the wheel stopped on was granted.</summary>
        static void SpinGrantsItsSlot(string button)
        {
            var before = Wallet();
            Play.Run("click " + Wheel + button, "wait 5");
            var manager = UnityEngine.Object.FindObjectOfType<LuckyWheelManager>();
            var slot = manager.data[manager.indexRewardLucky];
            var expected = new int[6];
            // Maps the wheel's reward type to a wallet slot: type 0 stars, 1 gems, 6 normal, 7
            // epic and 8 spin tickets. Types 2 to 5 have no slot.
            expected[new[] { 0, 1, -1, -1, -1, -1, 2, 3, 4 }[(int)slot.typeReward]] += slot.values;
            // A star spin costs 2500 stars and a ticket spin costs one ticket.
            if (button == "BtnStars") expected[0] -= 2500;
            if (button == "BtnTicket") expected[4] -= 1;
            Assert.Equal(expected, Gained(before));
            Assert.True(Active(Wheel + "RewardSpin"));
            Play.Run("click " + Wheel + "RewardSpin/Close");
        }

        [Fact]
        public void WheelSpinsFreeEachHourElseForATicketElseForStars()
        {
            Play.Run("click Canvas/MainMenu/BtnLuckyWheel", "wait 0.1");
            // Dashes show while the free spin is available.
            Assert.Equal(new[] { "-", "-", "-", "-" }, Digits(Wheel + "FreeIn"));
            SpinGrantsItsSlot("BtnFree");
            Assert.Null(Line(Wheel + "BtnFree"));
            // After the free spin, the countdown starts at 59 minutes of the hour.
            Assert.Equal(new[] { "5", "9" }, Digits(Wheel + "FreeIn").Take(2));
            // The spin badge is lit exactly when spin tickets remain.
            Assert.Equal(Unit.SpinTicketNumber > 0, NotificationUIAuto.instance.objNotifySpin.activeSelf);
            SpinGrantsItsSlot("BtnWatchAds");
            Assert.Equal("[button, not interactable]", Line(Wheel + "BtnWatchAds"));

            // Removes every ticket, so a ticket spin is refused.
            Play.Run("call GameUnit.MinusSpinTicket " + Unit.SpinTicketNumber, "click " + Wheel + "BtnTicket");
            Assert.True(Active(Wheel + "PopupNotEnoughTicket"));
            Play.Run("click " + Wheel + "PopupNotEnoughTicket/Close", "call GameUnit.AddSpinTicket 1");
            SpinGrantsItsSlot("BtnTicket");
            // Removes every star, so a star spin is refused.
            Play.Run("call GameUnit.MinusStar " + Unit.StarNumber, "click " + Wheel + "BtnStars");
            Assert.True(Active(Wheel + "PopupNotEnoughMoney"));
            Play.Run("click " + Wheel + "PopupNotEnoughMoney/Close", "call GameUnit.AddStar 2500");
            SpinGrantsItsSlot("BtnStars");
        }

        [Fact]
        public void FreeAndAdSpinsComeBackAfterTheHourAndTheLeverSpinsOnlyPulledToTheTop()
        {
            // The wheel timer is saved 3592 seconds ago, 8 seconds short of the hour, with the
            // free ad spin marked as used.
            RestartWith(() => { PlayerPrefs.SetInt("FirstOpenLuckyWheel", 1); PlayerPrefs.SetString("TimerLuckyWheel", Now(-3600 + 8)); ClientDataCache.ActiveWatchAdsFree = 1; });
            Play.Run("click Canvas/MainMenu/BtnLuckyWheel", "wait 0.5");
            Assert.Null(Line(Wheel + "BtnFree"));
            Assert.Equal("[button, not interactable]", Line(Wheel + "BtnWatchAds"));
            // The remaining time reads between 0001 and 0007 seconds.
            Assert.Matches("000[1-7]", string.Concat(Digits(Wheel + "FreeIn")));
            Play.Run("wait 10");
            // Ten seconds later, past the hour, the free spin and the ad spin are both back.
            Assert.Equal("[button]", Line(Wheel + "BtnFree"));
            Assert.Equal(new[] { "-", "-", "-", "-" }, Digits(Wheel + "FreeIn"));
            Assert.Equal("[button]", Line(Wheel + "BtnWatchAds"));

            // The lever pulled halfway does not spin, and the free spin stays available.
            Play.Run("slide " + Wheel + "Lever 0.5", "wait 5");
            Assert.Equal("[button]", Line(Wheel + "BtnFree"));
            // Pulled to the top, the lever spins and uses the free spin.
            Play.Run("slide " + Wheel + "Lever 1", "wait 5");
            Assert.Null(Line(Wheel + "BtnFree"));
            Assert.True(Active(Wheel + "RewardSpin"));
            Play.Run("click " + Wheel + "RewardSpin/Close", "call GameUnit.MinusSpinTicket " + Unit.SpinTicketNumber, "call GameUnit.AddSpinTicket 1", "slide " + Wheel + "Lever 1");
            // With one ticket and no free spin left, a full pull spends the ticket.
            Assert.Equal(0, Unit.SpinTicketNumber);
        }

        [Fact]
        public void TheWheelsCooldownIsReadBackFromTheSavedFile()
        {
            Play.Run("click Canvas/MainMenu/BtnLuckyWheel", "wait 0.1", "click " + Wheel + "BtnFree", "wait 5");
            // the spin may have won a ticket, which would light the badge
            Play.Run("call GameUnit.MinusSpinTicket " + Unit.SpinTicketNumber);
            // The restart reloads the saved prefs from file, so the cooldown comes back from disk.
            // With the free spin used and no tickets, the badge stays off.
            RestartWith(PlayerPrefs.Reload);
            Assert.False(NotificationUIAuto.instance.objNotifySpin.activeSelf);
        }

        // ---------------- 8: play-time reward ----------------
        const string Online = "Canvas/PanelOnlineReward/";

        [Fact]
        public void PlayTimeRewardsUnlockClaimOnceAndOpenThePopupOnce()
        {
            // The play-time button is hidden at the start.
            Assert.False(Active("Canvas/MainMenu/BtnOnlineReward"));
            // At 298 seconds, one second later the popup is still closed. Three more seconds take
            // the total past 300, and it opens.
            Play.Run("call OnlineReWardControl.totalTime 298", "wait 1");
            Assert.False(Active("Canvas/PanelOnlineReward"));
            Play.Run("wait 3");
            Assert.True(Active("Canvas/PanelOnlineReward"));
            Assert.Equal("[button]", Line(Online + "Claim0"));
            Assert.Equal("[button, not interactable]", Line(Online + "Claim1"));
            // Two clicks on the first claim pay its 200 stars only once.
            Play.Run("click " + Online + "Claim0", "click " + Online + "Claim0");
            Assert.Equal(200, Unit.StarNumber);
            Assert.Equal("\"community_btn_done\"", Line(Online + "Claim0/Text"));

            // Jumping to an hour of play does not reopen the popup, which opens only once.
            Play.Run("click " + Online + "Close", "call OnlineReWardControl.totalTime 3600", "wait 2");
            Assert.False(Active("Canvas/PanelOnlineReward"));
            Play.Run("click Canvas/MainMenu/BtnOnlineReward", "click " + Online + "Claim1", "click " + Online + "Claim2", "click " + Online + "Claim3");
            // The three later claims add 1500 stars, for 1700 in all, and one normal box ticket,
            // for 2 in all.
            Assert.Equal(new[] { 1700, 2 }, new[] { Unit.StarNumber, Unit.NormalBoxTicketNumber });
        }

        [Fact]
        public void ClaimedRewardStaysClaimedAfterARestartUntilTheDayChanges()
        {
            Play.Run("call OnlineReWardControl.totalTime 301", "wait 2", "click " + Online + "Claim0");
            // The play time is zeroed before the restart, so the next claim is checked against
            // saved state.
            Play.Run("call OnlineReWardControl.totalTime 0");
            Play.Restart();
            // On the same day, the first claim stays claimed after a restart and pays nothing
            // more.
            Play.Run("click Canvas/MainMenu/BtnOnlineReward", "call OnlineReWardControl.totalTime 301", "wait 1", "click " + Online + "Claim0");
            Assert.Equal("[button, not interactable]", Line(Online + "Claim0"));
            Assert.Equal(200, Unit.StarNumber);

            // Dating the last play to yesterday resets the play time on restart and lets the first
            // claim pay again.
            ClientDataCache.LastDateTimeInGame = DateTime.Now.AddDays(-1).ToLongDateString();
            Play.Restart();
            Assert.True(OnlineReWardControl.Instance.totalTime < 1);
            Play.Run("call OnlineReWardControl.totalTime 301", "wait 2", "click Canvas/MainMenu/BtnOnlineReward", "click " + Online + "Claim0");
            Assert.Equal(400, Unit.StarNumber);

            // the same day of the month, a year later, is a new day too
            ClientDataCache.LastDateTimeInGame = DateTime.Now.AddYears(-1).ToLongDateString();
            Play.Restart();
            Play.Run("call OnlineReWardControl.totalTime 301", "wait 2", "click Canvas/MainMenu/BtnOnlineReward", "click " + Online + "Claim0");
            Assert.Equal(600, Unit.StarNumber);
        }

        [Fact]
        public void TheHostsCallRefusesThePurchasePathButReadsIt()
        {
            var before = Wallet();
            // The host refuses both calls: the purchase reward and the write to the remove-ads
            // flag.
            var said = Play.Run("call StarterPack.RewardBuySuccess", "call ClientDataCache.CheckRemoveAds 1");
            Assert.Equal(2, said.Count(l => l.StartsWith("call refuses")));
            Assert.Equal(before, Wallet());
            // The flag can still be read and holds 0.
            Assert.Equal("0", Play.Call("ClientDataCache.CheckRemoveAds"));
        }

        // ---------------- 9: offer wall ----------------
        [Fact]
        public void OfferWallButtonStaysHiddenWithNoOfferWall()
        {
            // With no offer wall, its menu button stays hidden.
            Assert.False(Active("Canvas/MainMenu/BtnOfferWall"));
        }
    }
}
