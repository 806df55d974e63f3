/*
 * Tests the game's online features against a local node server started once for the whole class by
 * the OnlineServer fixture. The game learns the server's address from the GAME_SERVER_URI
 * variable. Each test first gets a brand-new player whose record the server has answered. Replies
 * arrive asynchronously, so Until steps engine frames with short real sleeps until a condition
 * holds. Text and Rows rebuild what a player would see from the host's listing of shown UI lines.
 * Dispose tears things down in order: the game's network manager first, then the address variable,
 * then the node process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The online server stand-in (node) on a free port, with the game pointed at it; stopped at the end.</summary>
    public sealed class OnlineServer : IDisposable
    {
        /// <summary>
        /// The node process, kept so Dispose can kill it and wait for it to exit.
        /// </summary>
        readonly Process node;

        public OnlineServer()
        {
            // Walks up from the test binaries until a directory holding stubs/server/server.js is
            // found; at the filesystem root GetDirectoryName returns null and Path.Combine then
            // throws instead of looping forever.
            var dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "server", "server.js"))) dir = Path.GetDirectoryName(dir);
            // Standard output is redirected so the constructor can read the server's first printed
            // line.
            node = Process.Start(new ProcessStartInfo("node", "server.js 0")
            {
                WorkingDirectory = Path.Combine(dir, "stubs", "server"),
                RedirectStandardOutput = true,
            });
            // ReadLine blocks until the server writes a line; it returns null only when the output
            // closes with nothing written, which is turned into an error naming the install step.
            var line = node.StandardOutput.ReadLine() ?? throw new InvalidOperationException("no server (npm ci --prefix stubs/server)");
            Environment.SetEnvironmentVariable("GAME_SERVER_URI", line.Substring(line.IndexOf("http")));
        }

        public void Dispose()
        {
            // The network manager is destroyed before the server is killed, and WaitForExit blocks
            // until node has really gone.
            LanleFen.NetManager.Destroy();
            Environment.SetEnvironmentVariable("GAME_SERVER_URI", null);
            node.Kill();
            node.WaitForExit();
        }
    }

    /// <summary>
    /// The connection, register and profile, rankings, community rewards, avatars and
    /// analytics, against the server stand-in. Answers come over the network, so the tests run
    /// frames with real pauses until they are there.
    /// </summary>
    public class OnlineTests : IClassFixture<OnlineServer>
    {
        /// <summary>
        /// Prefixes of the local and endless ranking lists; Rows appends "ItemRank{i}/" to address
        /// one row.
        /// </summary>
        const string LocalList = "Canvas/UILocalRanking/List/Content/";
        const string EndlessList = "Canvas/UIFightEndLess/List/Content/";

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a fresh player while
        /// sharing the one server.
        /// </summary>
        public OnlineTests(OnlineServer server) { NewPlayer(); }

        /// <summary>A fresh start, connected: a new player on the server, its record answered.</summary>
        static void NewPlayer()
        {
            // Fresh deletes saved data and reboots into the menu.
            Play.Fresh();
            // Country becoming "us" is taken as the sign that the server has answered with the
            // player record.
            Until(() => OnlineCache.Country == "us", "a token, a code and the player record");
        }

        static void Reconnect()
        {
            // Restart keeps saved data, so the token and code survive; only the connection is
            // waited for.
            Play.Restart();
            Until(() => LanleFen.NetManager.Instance.IsOnline(), "the connection");
        }

        /// <summary>
        /// Polls done() against a 30-second wall clock; the engine does not advance on its own, so
        /// every pass sleeps 5 ms and steps one frame.
        /// </summary>
        static void Until(Func<bool> done, string what)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 30000)
            {
                Thread.Sleep(5);
                Engine.Step();
            }
            // done() is checked once more after the loop, so a condition that turns true on the
            // last frame still passes; on failure the message lists every shown line except the
            // noisy "Map/" ones.
            Assert.True(done(), "waited for " + what + "\n" + string.Join("\n", Shown().Where(l => !l.Contains("Map/"))));
        }

        /// <summary>
        /// Queried anew on every call, so each read reflects the current frame.
        /// </summary>
        static List<string> Shown() => Host.Player.ShowLines();

        /// <summary>The shown text at the path ("" when there is none).</summary>
        static string Text(string path) =>
            Shown().Where(l => l.StartsWith(path + ": \"")).Select(l => l.Substring(path.Length + 3).TrimEnd('"')).FirstOrDefault() ?? "";

        /// <summary>The shown rows of a list, one line each: "name|score|framed".</summary>
        static List<string> Rows(string list, string name, string score)
        {
            // Rows are read from index 0 upward and counting stops at the first missing index, so
            // a gap hides any later rows.
            var rows = new List<string>();
            for (int i = 0; Shown().Any(l => l.StartsWith(list + "ItemRank" + i + "/")); i++)
            {
                string row = list + "ItemRank" + i + "/Player/";
                // Builds "name|score", plus "|framed" when the row shows a Khung child; for
                // example "Ace|Total Hi-Score: 0|framed" marks the player's own row.
                rows.Add(Text(row + name) + "|" + Text(row + score) + (Shown().Any(l => l.StartsWith(row + "Khung:")) ? "|framed" : ""));
            }
            return rows;
        }

        /// <summary>
        /// The row of the first entry, set again as that entry's rank changes (a reused row): it shows only
        /// the new rank's badge or number; a player without a Facebook id logs nothing as frames run.
        /// </summary>
        static void RowFollowsItsRank(System.Action<int> set, UnityEngine.UI.Image[] badges, UnityEngine.UI.Text rank)
        {
            // Mutates the first cached endless entry in place and re-renders row 0 through the
            // given setter.
            var first = DataLeaderboardSrc.leaderboardEndlessData.topRanking[0];
            // Expected "text|badges": rank 2 shows no number and only the second badge, rank 4
            // shows "4" and no badge, and rank 3 shows only the third badge.
            foreach (var (ranking, shown) in new[] { (2, "|False,True,False"), (4, "4|False,False,False"), (3, "|False,False,True") })
            {
                first.ranking = ranking;
                set(0);
                Assert.Equal(shown, rank.text + "|" + string.Join(",", badges.Select(b => b.enabled)));
            }
            // With the Facebook id removed the row must still render; errors are cleared first, so
            // only exceptions from this render and the next 0.1 s count.
            first.facebookId = null;
            Engine.Errors.Clear();
            set(0);
            Play.Run("wait 0.1");
            Assert.DoesNotContain(Engine.Errors, e => e.Contains("Exception"));
        }

        static void Register(string name)
        {
            // Opens the ranking, which shows the register panel for an unnamed player, types the
            // name and confirms.
            Play.Run("click Canvas/MainMenu/BtnRanking", "type Canvas/UIRegister/Register/inputField " + name, "click Canvas/UIRegister/Register/BtnGo");
            // Waits on the server's answer: a local row whose name part equals the new name.
            Until(() => Rows(LocalList, "txtName", "txtHI").Any(r => r.StartsWith(name + "|")), name + " in the ranking");
        }

        // ---------------- the connection ----------------

        [Fact]
        public void StartGetsATokenAndTheNextStartKeepsIt()
        {
            // Captured before waiting, so a later change shows up as a mismatch.
            string token = OnlineCache.Token, code = OnlineCache.Code;
            Until(() => OnlineCache.Country == "us", "the player record answered");
            // Country is cleared so the wait after the restart can only pass on a new answer from
            // the server.
            Play.Run("call OnlineCache.Country \"\"");
            Play.Restart();
            Until(() => OnlineCache.Country == "us", "the player record answered after the token was validated");
            Assert.Equal(token, OnlineCache.Token);
            Assert.Equal(code, OnlineCache.Code);
            // A message's enum field is sent as its value.
            Assert.Equal(Elite.Data.UpgradeKind.Fuel, LanleFen.DictionaryUtils.encode(new Elite.Data.UpgradePlayerIndex("Fuel", Elite.Data.UpgradeKind.Fuel, 1, 0, ""))["kind"]);
        }

        [Fact]
        public void AnUnknownTokenIsReplacedByANewOne()
        {
            // The code is saved to show that a replaced token also brings a new code.
            string code = OnlineCache.Code;
            Play.Run("call OnlineCache.Token 0123456789abcdef");
            Play.Restart();
            // Token and code are waited for separately because each may arrive on a different
            // frame.
            Until(() => OnlineCache.Token != "0123456789abcdef", "a new token");
            Until(() => OnlineCache.Code != code, "a new code");
        }

        // ---------------- register and the own profile ----------------

        [Fact]
        public void RankingNeedsANameFirst()
        {
            // An empty name must be refused: the warning shows and nothing is saved.
            Play.Run("click Canvas/MainMenu/BtnRanking", "type Canvas/UIRegister/Register/inputField ", "click Canvas/UIRegister/Register/BtnGo");
            Assert.Contains("Canvas/UIRegister/Register/warningEnterName/Text: \"\"", Shown());
            Assert.Equal("", OnlineCache.Name);
            Play.Run("type Canvas/UIRegister/Register/inputField Ace", "click Canvas/UIRegister/Register/BtnGo");
            // After a valid name the register panel is gone and the name is stored at once; the
            // framed row needs a server round trip.
            Assert.DoesNotContain(Shown(), l => l.StartsWith("Canvas/UIRegister/"));
            Assert.Equal("Ace", OnlineCache.Name);
            Until(() => Rows(LocalList, "txtName", "txtHI").Contains("Ace|Total Hi-Score: 0|framed"), "Ace's framed row");
        }

        [Fact]
        public void FacebookLoginRegistersAndOpensTheEndlessPanel()
        {
            // Medals are granted first, then the endless button opens the register panel whose
            // Facebook button is pressed.
            Play.Run("call GameUnit.AddMedal 10", "click Canvas/MainMenu/BtnEndLess", "click Canvas/UIRegister/Register/BtnLoginFB");
            Until(() => OnlineCache.Name == "Local Player", "the Facebook name");
            Assert.Equal("100000000000001", OnlineCache.FacebookId);
            // After the login the endless panel is open on its Play control.
            Assert.Contains(Shown(), l => l.StartsWith("Canvas/UIFightEndLess/Play:"));
            Play.Run("click Canvas/UIFightEndLess/Mission/TabWorld");
            // The World tab lists the logged-in player framed with score 0.
            Until(() => Rows(EndlessList, "id", "score").Contains("Local Player|endgame_score:0|framed"), "the endless row");
        }

        [Fact]
        public void RenameFromTheProfileAndAnEmptyNameKeepsTheOld()
        {
            Register("Ace");
            // Typing into the profile field renames right away, as the header text shows.
            Play.Run("click Canvas/UILocalRanking/Close", "click Canvas/Profile/BtnProfile", "type Canvas/UIProfile/inputField Maverick");
            Assert.Equal("Maverick", Text("Canvas/Profile/txtName"));
            // An empty entry is rejected: both the cached name and the field fall back to
            // "Maverick".
            Play.Run("type Canvas/UIProfile/inputField ");
            Assert.Equal("Maverick", OnlineCache.Name);
            Assert.Contains("Canvas/UIProfile/inputField: input \"Maverick\"", Shown());
            // After a reconnect the header shows the code as the ID, the "us" flag sprite and,
            // with no Facebook id, the default avatar.
            Reconnect();
            Assert.Equal("ID: " + OnlineCache.Code, Text("Canvas/Profile/Id"));
            var header = UnityEngine.Object.FindObjectOfType<ProfileRanking>();
            Assert.Equal("us", header.Co.sprite.name);
            Assert.Same(CacheAvatarManager.Instance.defaultAvatar, header.avartar.sprite);
            Play.Run("click Canvas/MainMenu/BtnRanking");
            // The server must have stored the rename, not just the local cache.
            Until(() => Rows(LocalList, "txtName", "txtHI").Contains("Maverick|Total Hi-Score: 0|framed"), "the new name on the server");
        }

        // ---------------- rankings ----------------

        [Fact]
        public void LocalRankingSortsByScoreFramesTheOwnRowAndOpensAProfile()
        {
            // Alpha gets an upgrade, a local score of 900 and a completed level before
            // reconnecting, so these travel to the server with the registration.
            Play.Run("call UpgradePlayer.Upgrade Fuel", "call OnlineCache.ScoreLocal 900", "call LevelsMap.CompleteLevel 1 110 0");
            Reconnect();
            Register("Alpha");
            // NewPlayer wipes local data, so Bravo is a second player on the same server.
            NewPlayer();
            Register("Bravo");
            var rows = Rows(LocalList, "txtName", "txtHI");
            // Alpha's 900 puts it above Bravo's 0; the framed row belongs only to the current
            // player.
            Assert.Equal("Alpha|Total Hi-Score: 900", rows[0]);
            Assert.Contains("Bravo|Total Hi-Score: 0|framed", rows);
            Assert.Equal("Level: 2,0,0", Text(LocalList + "ItemRank0/Player/txtLevel"));
            Assert.Equal("Medal:2,0,0", Text(LocalList + "ItemRank0/Player/txtStar"));
            // The info button opens Alpha's profile from the server record, with its fuel upgrade
            // and a locked plane.
            Play.Run("click " + LocalList + "ItemRank0/Player/btnShowInfo", "wait 0.1");
            Assert.Equal("Alpha", Text("Canvas/PlayerProfile/itemName"));
            Assert.Equal("upgrade_title_FUEL: 1", Text("Canvas/PlayerProfile/itemfuel"));
            Assert.Contains("Canvas/PlayerProfile/LockGrummanF4FWildcat: \"\"", Shown());
            Play.Run("click Canvas/UILocalRanking/LocalRanking/TabFriends");
            // Without Facebook friends the Friends tab holds only the player's own row.
            Until(() => Rows(LocalList, "txtName", "txtHI").SequenceEqual(new[] { "Bravo|Total Hi-Score: 0|framed" }), "only the player among friends");
            var row = UnityEngine.Object.FindObjectOfType<ItemRankingLocal>();
            RowFollowsItsRank(row.SetItemData, row.ImgRanking, row.txtRanking);
        }

        [Fact]
        public void FriendsTabListsFacebookFriends()
        {
            // FB_USER_ID and FB_FRIEND_IDS steer the Facebook login in this environment; the
            // finally block clears them so later tests see none.
            Environment.SetEnvironmentVariable("FB_USER_ID", "200");
            try
            {
                // First player, linked as Facebook user 200.
                NewPlayer();
                Play.Run("call GameUnit.AddMedal 10", "click Canvas/MainMenu/BtnEndLess", "click Canvas/UIRegister/Register/BtnLoginFB");
                Until(() => OnlineCache.FacebookId == "200", "Facebook friend 200 linked");
                // A second player, user 300, whose friend list names 200.
                Environment.SetEnvironmentVariable("FB_USER_ID", "300");
                Environment.SetEnvironmentVariable("FB_FRIEND_IDS", "200");
                NewPlayer();
                Play.Run("call GameUnit.AddMedal 10", "click Canvas/MainMenu/BtnEndLess", "click Canvas/UIRegister/Register/BtnLoginFB");
                Until(() => OnlineCache.FacebookId == "300", "Facebook player 300 linked");
                Play.Run("wait 0.5", "click Canvas/UIFightEndLess/Mission/TabFriends");
                // Two rows: the player and friend 200, while the player from the constructor, not
                // a friend, stays out.
                Until(() => Rows(EndlessList, "id", "score").Count == 2, "the player and the friend, not the third player");
            }
            finally
            {
                Environment.SetEnvironmentVariable("FB_USER_ID", null);
                Environment.SetEnvironmentVariable("FB_FRIEND_IDS", null);
            }
        }

        [Fact]
        public void EndlessPanelClaimsTheMissionOnceItsTargetIsMet()
        {
            // Thirty kills against a target of 100 leave the claim button disabled.
            Play.Run("call GameUnit.AddMedal 10", "call OnlineCache.Name Ace", "call EndlessQuestHandler.AddEnemyKilledByPlayer 30", "click Canvas/MainMenu/BtnEndLess");
            Assert.Equal("30/100", Text("Canvas/UIFightEndLess/Mission/txtProgess"));
            Assert.Contains("Canvas/UIFightEndLess/Mission/Claim: [button, not interactable]", Shown());
            Until(() => Rows(EndlessList, "id", "score").Contains("Ace|endgame_score:0|framed"), "the endless leaderboard");
            // Seventy more kills reach 100; reopening the panel refreshes the mission so Claim can
            // be pressed.
            Play.Run("click Canvas/UIFightEndLess/Close", "call EndlessQuestHandler.AddEnemyKilledByPlayer 70", "click Canvas/MainMenu/BtnEndLess", "click Canvas/UIFightEndLess/Mission/Claim");
            // The claim pays 500 stars and the next mission starts at 0 of a 200 target, with
            // Claim disabled again.
            Assert.Equal("500", Play.Call("GameUnit.StarNumber"));
            Assert.Equal("0/200", Text("Canvas/UIFightEndLess/Mission/txtProgess"));
            Assert.Contains("Canvas/UIFightEndLess/Mission/Claim: [button, not interactable]", Shown());
        }

        [Fact]
        public void NewEndlessBestComesBackFirstInTheEndlessLeaderboard()
        {
            // The score is set locally and sent, then the panel is opened.
            Play.Run("call GameUnit.AddMedal 10", "call OnlineCache.Name Ace", "call OnlineCache.Score 1234", "call CSEndlessScore.Send 1234", "click Canvas/MainMenu/BtnEndLess");
            // The server must return the new best as the first endless row.
            Until(() => Rows(EndlessList, "id", "score").FirstOrDefault() == "Ace|endgame_score:1234|framed", "the best score first");
            var row = UnityEngine.Object.FindObjectOfType<Ranking>();
            RowFollowsItsRank(row.SetItemData, row.ImgRanking, row.txtRanking);
        }

        // ---------------- the profile screen and the community ----------------

        [Fact]
        public void FirstFacebookLoginPaysAThousandStarsOnce()
        {
            // The upgrade and level show on the profile before any login.
            Play.Run("call UpgradePlayer.Upgrade BulletDamage", "click Canvas/Profile/BtnProfile");
            Assert.Equal("upgrade_title_DMG: 1", Text("Canvas/UIProfile/Info/dmg"));
            Assert.Equal("name_level: 1,0,0", Text("Canvas/UIProfile/Info/txtLevel"));
            Play.Run("click Canvas/UIProfile/Info/btnLoginfb");
            Until(() => OnlineCache.Name == "Local Player", "the Facebook name");
            // The first login pays 1000 stars and hides the login button.
            Assert.Equal("1000", Play.Call("GameUnit.StarNumber"));
            Assert.DoesNotContain(Shown(), l => l.StartsWith("Canvas/UIProfile/Info/btnLoginfb"));
            Play.Run("click Canvas/UIProfile/Close", "click Canvas/Profile/BtnProfile", "wait 0.2");
            // After reopening the profile and restarting, the star count is still 1000, so the
            // reward is not paid a second time.
            Play.Restart();
            Play.Run("click Canvas/Profile/BtnProfile", "wait 0.2");
            Assert.Equal("1000", Play.Call("GameUnit.StarNumber"));
            Play.Run("click Canvas/UIProfile/Close", "click Canvas/MainMenu/BtnRanking");
            Until(() => Rows(LocalList, "txtName", "txtHI").Contains("Local Player|Total Hi-Score: 0|framed"), "the Facebook name on the server");
        }

        [Fact]
        public void CommunityTasksPayOnceEach()
        {
            // Before a Facebook login the share task offers a login.
            Play.Run("click Canvas/Profile/BtnProfile", "wait 0.1");
            Assert.Equal("comunity_btn_login", Text("Canvas/UIProfile/Community/shareFB/Button/txtClaim"));
            foreach (var task in new[] { "likeFb", "joinOurGroup", "followInstagram", "followTwitter" })
            {
                // Each task's button is pressed twice; the total below shows each pays only once.
                Play.Run("click Canvas/UIProfile/Community/" + task + "/Button", "click Canvas/UIProfile/Community/" + task + "/Button");
            }
            // Four tasks at 500 each make 2000, the same value the reward popup shows.
            Assert.Equal("2000", Play.Call("GameUnit.StarNumber"));
            Assert.Equal("comunity_btn_go", Text("Canvas/UIProfile/Community/likeFb/Button/txtClaim"));
            Assert.Equal("500", Text("Canvas/UIProfile/Community/popupReward/txtValueReward"));
            // Three Facebook friends make the friends tiers reachable; pressing friends1 goes
            // through the Facebook login.
            Environment.SetEnvironmentVariable("FB_FRIEND_IDS", "1,2,3");
            try
            {
                Play.Run("click Canvas/UIProfile/Community/friends1/Button");
                // Waits until the friend count shown reaches three.
                Until(() => Text("Canvas/UIProfile/Community/txtFriendOnPlay") == "des_total_friend_community3", "three friends");
            }
            finally
            {
                Environment.SetEnvironmentVariable("FB_FRIEND_IDS", null);
            }
            Assert.Equal("3000", Play.Call("GameUnit.StarNumber")); // and 1000 for the first Facebook login
            Assert.Equal("community_btn_invite", Text("Canvas/UIProfile/Community/friends3/Button/txtClaim"));
            // Tiers already paid and the share button are pressed again, so the total also checks
            // that nothing pays twice.
            Play.Run("click Canvas/UIProfile/Community/friends1/Button", "click Canvas/UIProfile/Community/friends2/Button", "click Canvas/UIProfile/Community/friends2/Button",
                "click Canvas/UIProfile/Community/shareFB/Button", "wait 0.1", "click Canvas/UIProfile/Community/shareFB/Button", "wait 0.1");
            Assert.Equal("6500", Play.Call("GameUnit.StarNumber")); // 1000 + 2000 for the 1- and 3-friend tiers, 500 for one share
            Assert.Equal("community_btn_done", Text("Canvas/UIProfile/Community/friends1/Button/txtClaim"));
        }

        // ---------------- analytics ----------------

        [Fact]
        public void AnalyticsLogLevelsCoinChangesAndPurchases()
        {
            // Play.Run returns the lines the calls printed, which hold the analytics events.
            var log = Play.Run("call FirebaseLogger.LogLevelStart 3 1", "wait 2", "call FirebaseLogger.LogLevelComplete 3 1", "call FirebaseLogger.LogLevelFail 4 wave",
                "call AchievementHandler.PlusAchievement DestroyEnemies 1000", "call AchievementHandler.ClaimAchivement DestroyEnemies",
                "call LogAppsFlyerAndFacebook.TrackAppflyerPurchase packagebuygem1", "call LogAppsFlyerAndFacebook.TrackFacebookPurchase unknown");
            // The level number is padded to four digits (3 becomes level_0003) and the play time
            // is the 2 seconds waited since the start.
            Assert.Contains("[Analytics] level_complete_event level=level_0003 level_play_time_param=2 level_game_mode_event=1", log);
            // Level 4 fails without a start, so its play time is -1.
            Assert.Contains("[Analytics] level_fail_event level=level_0004 level_play_time_param=-1 level_fail_position_param=wave level_game_mode_event=0", log);
            // Claiming the achievement after 1000 kills logs a 150-star change from 0 to 150.
            Assert.Contains("[Analytics] coin_change_event coin_name_param=Star coin_change_amount_param=150 coin_total_after_change_param=150 coin_change_type_param=COIN_CHANGE_CLAIM_ACHIEVEMENT", log);
            // A known package logs its price of 0.99 USD, while an unknown name logs 0.
            Assert.Contains("[AppsFlyer] packagebuygem1 af_revenue=0.99 af_content_id=packagebuygem1 af_currency=USD", log);
            Assert.Contains("[Facebook] purchase 0 USD mygame_packagename=unknown", log);
        }

        // ---------------- avatars ----------------

        [Fact]
        public void AvatarIsDownloadedIntoTheCacheAndShownOrTheDefaultStays()
        {
            // "closed" is a port nobody listens on, so the download from it fails; "port" is
            // served by the listener below.
            int closed = FreePort(), port = FreePort();
            using var http = new HttpListener();
            http.Prefixes.Add($"http://127.0.0.1:{port}/");
            http.Start();
            // Only one request is accepted: the callback writes four fixed bytes and closes the
            // response.
            http.BeginGetContext(r =>
            {
                var reply = http.EndGetContext(r).Response;
                reply.OutputStream.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47 });
                reply.Close();
            }, null);
            // With Facebook id 42 the header looks for avatar "42" and shows the default until it
            // is cached.
            Play.Run("call OnlineCache.FacebookId 42");
            var header = UnityEngine.Object.FindObjectOfType<ProfileRanking>();
            Assert.Same(CacheAvatarManager.Instance.defaultAvatar, header.avartar.sprite);
            // Both downloads start; only the one from the live port can succeed.
            Play.Run($"call CacheAvatarManager.DownloadImageFormUrl http://127.0.0.1:{closed}/7.png 7",
                $"call CacheAvatarManager.DownloadImageFormUrl http://127.0.0.1:{port}/42.png 42");
            Until(() => header.avartar.sprite != CacheAvatarManager.Instance.defaultAvatar, "the downloaded avatar shown");
            // The shown sprite is the one cached under "42", and the failed download leaves no "7"
            // entry.
            Assert.Same(CacheAvatarManager.Instance.dictImageDownloaded["42"], header.avartar.sprite);
            Assert.False(CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey("7"));
        }

        static int FreePort()
        {
            // Port 0 makes the operating system pick a free loopback port; the listener is stopped
            // at once, leaving only the number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
