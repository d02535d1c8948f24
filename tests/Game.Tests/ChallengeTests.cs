/*
 * Drives challenge mode end to end through GameRun, which plays the game against a scripted server
 * and returns one text log of server socket traffic and UI tree dumps. Each job test issues a
 * command list, finds requests in the log with Contains or Count, and reads the dump at a given
 * position with GameRun.Dump. The rule tests build a battle prefab or a data object directly after
 * LoadDataConfig fills BCCache.Api.DataConfig, and check the result in memory. The job tests share
 * only the Script path. The battle rule test sets a static Api slot and clears it again in its
 * finally block.
 */
using Newtonsoft.Json.Linq;
using Studio;
using Studio.BC;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Challenge mode: the list over the external connection, its detail, register and enter, play with
    // quick buy (declined short of gold it leaves), the end and the notice, run with the challenge script;
    // then the rules (catch batching by gun, the register/enter choice).
    public class ChallengeTests
    {
        /// <summary>
        /// Path under GameRun.Root to the server conversation. Two tests read it as text and
        /// rewrite it, then pass the result as ScriptText instead.
        /// </summary>
        const string Script = "stubs/Server/scripts/challenge.json";

        #region Jobs

        [Fact]
        public void ChallengeButtonListsTheChallengesWhoseRowsOpenTheirDetailAndRegister()
        {
            // Commands run in order. "wait N" pauses seconds, "wait Name" waits for that object,
            // and each "dump" adds a snapshot. The dumps taken here are, in order: the list, the
            // detail's rewards, the content tab, the leaderboard tab, and the list after
            // registering challenge 2.
            var output = new GameRun { Prefs = GameRun.SamplePrefs, Script = Script }.Run("wait 4", "click Central/ChallengeButton", "wait Challenge_1", "dump",
                "click Challenge_1/DetailButton", "wait 1", "dump", "click Tabs/Content/TabButton", "wait 1", "dump",
                "click Tabs/Leaderboard/TabButton", "wait 1", "dump", "click ChallengeDetailView/CloseButton",
                "click Challenge_2/RegisterButton", "wait 2", "dump");

            // Opening the mode logs in to the challenge zone before the join and list requests, so
            // the list is fetched over that connection.
            Assert.Contains(@"[server] socket $login {""user"":""captain"",""pass"":""standin-token"",""zone"":""BanCaChallenge""", output);
            Assert.Contains(@"[server] socket EXTEND_SERVER_JOINED {""type"":2,", output);
            Assert.Contains(@"[server] socket GET_LIST_CHALLENGE {""key1"":""challenge-key-1""", output);
            // The first dump must show the filled list, not Loading. A row whose challenge is
            // registered offers EnterButton and one that is not offers RegisterButton. Fees use a
            // dot as thousands separator, so 1000 shows as "1.000".
            var list = GameRun.Dump(output, 1);
            Assert.DoesNotContain("\n  Loading\n", list);
            Assert.Contains("Challenge_1\n          txtName \"Reef challenge\"\n          txtFee \"1.000\"\n          txtTime \"00:05:00\"\n          EnterButton [button]\n          DetailButton", list);
            Assert.Contains("Challenge_2\n          txtName \"Deep sea challenge\"\n          txtFee \"5.000\"\n          txtTime \"00:10:00\"\n          RegisterButton [button]\n          DetailButton", list);
            Assert.Contains("txtRank \"1\"\n              txtGold \"1000\"\n              txtMedal \"10\"\n            prefabCell(Clone)\n              txtRank \"2-5\"", GameRun.Dump(output, 2));
            Assert.Contains("txtLimitJoin \"3\"\n        txtDesc \"Catch the most fish in 5 minutes.\"", GameRun.Dump(output, 3));
            // The leaderboard is requested only when its tab is opened, and the request is keyed
            // by the challenge id.
            Assert.Contains(@"[server] socket CHALLENGE_GET_LEADERBOARD {""id"":1,", output);
            Assert.Contains("txtRank \"1\"\n              avatarView\n                Border [image m_Sprite]\n                Avatar [image avatar_2]\n              txtName \"Marlin\"\n              txtVip \"3\"\n              txtAchievement \"4200\"", GameRun.Dump(output, 4));
            // After CHALLENGE_REGISTER for id 2, dump 5 shows that row (found by its 00:10:00
            // time) with EnterButton, and the detail view is gone.
            Assert.Contains(@"[server] socket CHALLENGE_REGISTER {""id"":2,", output);
            Assert.Contains("txtTime \"00:10:00\"\n          EnterButton [button]", GameRun.Dump(output, 5));
            Assert.DoesNotContain("ChallengeDetailView", GameRun.Dump(output, 5));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void EnterShowsTheChallengeBattleWhereQuickBuyRefillsAndTheEndGoesBackToCentral()
        {
            // Dump 1 is the battle on entry. Two taps fire two shots, and dump 2 shows the quick
            // buy popup. Dump 3 follows the purchase, dump 4 shows the end view after two more
            // shots, and dump 5 is the screen after closing it.
            var output = new GameRun { Prefs = GameRun.SamplePrefs, Script = Script }.Run("wait 4", "click Central/ChallengeButton", "wait 2",
                "click Challenge_1/EnterButton", "wait ChallengeInfo", "wait 1", "dump", "tap 900 500", "wait 1", "tap 900 500", "wait 1", "dump",
                "click ChallengeQuickBuyView/BuyButton", "wait 1", "dump", "tap 900 500", "wait 1", "tap 900 500", "wait EndChallengeView", "dump",
                "click EndChallengeView/CloseButton", "wait 2", "dump");

            // Entering sends CHALLENGE_ENTER with the clicked row's id.
            Assert.Contains(@"[server] socket CHALLENGE_ENTER {""id"":1,", output);
            var battle = GameRun.Dump(output, 1);
            Assert.Contains("Desk0\n        GoldText \"100\"", battle);
            Assert.Contains("NickText \"Marlin\"", battle);
            // timeLeft 300 counts down from CHALLENGE_ROOM_INFO, which comes with the LOGIN_BATTLE that shows ChallengeInfo a second before the dump.
            Assert.Matches("ChallengeInfo\n        PointText \"1.500\"\n        PlayerText \"12\"\n        TimeLeftText \"00:0(5:00|4:5[89])\"", battle);
            Assert.DoesNotContain("ChallengeView", battle);
            Assert.DoesNotContain("Central", battle);
            // Each tap sends one CHALLENGE_USER_FIRE with gun 1 and multiple 1, so a count of
            // exactly two shows that no extra shot went out.
            Assert.Equal(2, GameRun.Count(output, @"[server] socket CHALLENGE_USER_FIRE {""GunID"":1,""BulletMultiple"":1,"));
            Assert.Contains("ChallengeQuickBuyView\n      BuyButton [button]\n      CloseButton [button]\n      txtReceive \"1.000\"\n      txtCost \"100\"", GameRun.Dump(output, 2));
            Assert.Contains(@"[server] socket CHALLENGE_QUICK_BUY {""id"":1,", output);
            // The purchase sets the desk's gold to 1.000, the amount txtReceive offered for a cost
            // of 100.
            Assert.Contains("Desk0\n        GoldText \"1.000\"", GameRun.Dump(output, 3));
            // The end view reports rank 2 and the point total shown in ChallengeInfo.
            Assert.Contains("EndChallengeView\n      CloseButton [button]\n      txtRank \"2\"\n      txtPoint \"1.500\"", GameRun.Dump(output, 4));
            // The quick buy view is still under Popup when the end view opens, so closing the end
            // view must clear it as well; dump 5 checks this.
            Assert.Contains("Popup\n    ChallengeQuickBuyView", GameRun.Dump(output, 4));
            // Closing leaves the extended server with the same type 2 used to join, then returns
            // to Central with no desk or popups.
            Assert.Contains(@"[server] socket EXTEND_SERVER_LEFT {""type"":2,", output);
            var back = GameRun.Dump(output, 5);
            Assert.Contains("Main\n    Central", back);
            Assert.DoesNotContain("Desk0", back);
            Assert.DoesNotContain("EndChallengeView", back);
            Assert.DoesNotContain("ChallengeQuickBuyView", back);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void DecliningTheQuickBuyShortOfGoldLeavesTheChallengeForCentral()
        {
            // Here the quick buy popup is closed instead of used after the two shots.
            var output = new GameRun { Prefs = GameRun.SamplePrefs, Script = Script }.Run("wait 4", "click Central/ChallengeButton", "wait 2",
                "click Challenge_1/EnterButton", "wait ChallengeInfo", "wait 1", "tap 900 500", "wait 1", "tap 900 500", "wait 1", "click ChallengeQuickBuyView/CloseButton",
                "wait 2", "dump");

            // Declining sends CHALLENGE_USER_QUIT_BATTLE, and the last dump shows Central with the
            // battle and popup removed.
            Assert.Contains(@"[server] socket CHALLENGE_USER_QUIT_BATTLE {", output);
            var back = GameRun.Dump(output, 1);
            Assert.Contains("Main\n    Central", back);
            Assert.DoesNotContain("Desk0", back);
            Assert.DoesNotContain("ChallengeQuickBuyView", back);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TheChallengeNoticeEntersARegisteredChallenge()
        {
            // The same notice announced a tournament a second before.
            var script = File.ReadAllText(Path.Combine(GameRun.Root, Script)).Replace("\"inventory\": []\n        }\n      }",
                "\"inventory\": []\n        }\n      },\n      { \"delay\": 1, \"push\": \"TOURNAMENT_NOTIFY_START\", \"params\": { \"ec\": 0, \"id\": 7, \"type\": 1 } },\n"
                + "      { \"delay\": 1, \"push\": \"CHALLENGE_NOTIFY_START\", \"params\": { \"ec\": 0, \"id\": 1, \"is_register\": 1 } }");
            // Startup waits directly for the notice view without opening the challenge list.
            var output = new GameRun { Prefs = GameRun.SamplePrefs, ScriptText = script }.Run("wait ChallengeNotifyView", "wait 2", "dump", "click ChallengeNotifyView/EnterButton", "wait ChallengeInfo", "wait 1", "dump");

            Assert.Contains("ChallengeNotifyView\n      EnterButton \"Enter now\" [button]", GameRun.Dump(output, 1));
            Assert.Contains("DescText \"The challenge is starting. Join now!\"", GameRun.Dump(output, 1));
            // The challenge zone login still comes before CHALLENGE_ENTER when entering from the
            // notice.
            Assert.Contains(@"[server] socket $login {""user"":""captain"",""pass"":""standin-token"",""zone"":""BanCaChallenge""", output);
            Assert.Contains(@"[server] socket CHALLENGE_ENTER {""id"":1,", output);
            // No TOURNAMENT_ENTER shows that the Enter button acted on the later challenge notice,
            // not the tournament one.
            Assert.DoesNotContain("TOURNAMENT_ENTER", output);
            var battle = GameRun.Dump(output, 2);
            Assert.Contains("ChallengeInfo\n        PointText \"1.500\"", battle);
            Assert.DoesNotContain("ChallengeNotifyView", battle);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ALeaderboardReplyShowsOnlyOnTheChallengeAndTabThatAskedForIt()
        {
            // CHALLENGE_GET_LEADERBOARD answers 2 s late: once after the tab changed, once after the challenge changed.
            var script = JObject.Parse(File.ReadAllText(Path.Combine(GameRun.Root, Script)).Replace("${SOCKET_PORT}", "65001"));
            var zone = script["zones"]["BanCaChallenge"];
            // Turns the leaderboard reply into an after-push delayed 2 seconds that carries the
            // same params.
            zone["after"]["CHALLENGE_GET_LEADERBOARD"] = new JArray(new JObject { ["delay"] = 2, ["push"] = "CHALLENGE_GET_LEADERBOARD", ["params"] = zone["replies"]["CHALLENGE_GET_LEADERBOARD"] });
            // Parent is the property holding the reply, so Remove drops the immediate reply
            // entirely.
            zone["replies"]["CHALLENGE_GET_LEADERBOARD"].Parent.Remove();
            // Challenge 1 switches to Leaderboard and back before the reply lands (dump 1).
            // Challenge 2 asks and is closed, and challenge 1 is reopened before that reply lands
            // (dump 2). Finally challenge 1's tab asks again (dump 3).
            var output = new GameRun { Prefs = GameRun.SamplePrefs, ScriptText = script.ToString().Replace("65001", "${SOCKET_PORT}") }.Run(
                "click Central/ChallengeButton", "click Challenge_1/DetailButton", "click Tabs/Leaderboard/TabButton", "click Tabs/Content/TabButton", "wait 3", "dump",
                "click ChallengeDetailView/CloseButton", "click Challenge_2/DetailButton", "click Tabs/Leaderboard/TabButton", "click ChallengeDetailView/CloseButton",
                "click Challenge_1/DetailButton", "wait 3", "dump", "click Tabs/Leaderboard/TabButton", "wait 3", "dump");

            Assert.Contains("txtDesc \"Catch the most fish in 5 minutes.\"", GameRun.Dump(output, 1));
            Assert.DoesNotContain("Marlin", GameRun.Dump(output, 1));
            Assert.DoesNotContain("Marlin", GameRun.Dump(output, 2));
            // Challenge 1's leaderboard is asked for again, as challenge 2's reply was not taken for it.
            Assert.Equal(2, GameRun.Count(output, @"[server] socket CHALLENGE_GET_LEADERBOARD {""id"":1,"));
            Assert.Contains("txtName \"Marlin\"", GameRun.Dump(output, 3));
            Assert.DoesNotContain("Exception", output);
        }

        #endregion

        #region Rules

        /// <summary>
        /// Loads the data config JSON into the shared cache. Both rule tests call this first,
        /// because ChallengeActiveData and the challenge controller read it.
        /// </summary>
        static void LoadDataConfig() =>
            BCCache.Api.DataConfig = new DataConfig(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/data_config.json")).JsonToDictionary());

        [Fact]
        public void ChallengeCatchesQueueGroupedByTheGunThatHit()
        {
            LoadDataConfig();
            var views = JObject.Parse(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/bundles/views")));
            var battle = PrefabData.Build("Battle", views["assets"]["Battle"], null, true).GetComponent<BCBattleController>();
            try
            {
                // BCChallengeController.Api writes catches into the battle that the static
                // BCBattleController.Api points to. The finally block clears it so later tests
                // never see this instance.
                BCBattleController.Api = battle;
                battle.MySelfInfo = new UserInfo { ActiveGun = 3 };
                battle.ListCatchedFishBaseOnGunID = new List<Dictionary<string, object>>();
                // The first and third catches share a gun and the second uses another.
                BCChallengeController.Api.AddCatchFish(new List<int> { 1 }, 1, 1, 1);
                BCChallengeController.Api.AddCatchFish(new List<int> { 2, 3 }, 10, 2, 2);
                BCChallengeController.Api.AddCatchFish(new List<int> { 4 }, 1, 1, 3);

                // One entry per gun in first-seen order (1, then 2), none for the player's
                // ActiveGun 3. Gun 1's entry lists its catches in call order: fish 1, then 4.
                Assert.Equal(new[] { 1, 2 }, battle.ListCatchedFishBaseOnGunID.Select(x => x.Get<int>("GunID")));
                var gun1 = battle.ListCatchedFishBaseOnGunID[0].Get<List<object>>("ListFish").Cast<Dictionary<string, object>>().ToList();
                Assert.Equal(new[] { 1, 4 }, gun1.Select(x => x.Get<List<int>>("ListFishID")[0]));
            }
            finally
            {
                BCBattleController.Api = null;
            }
        }

        [Fact]
        public void ARegisteredChallengeIsEnteredAndAnyOtherRegisteredFor()
        {
            LoadDataConfig();
            // Id 9 is registered yet left out of Challenges. Ids 2 and 1 stay in their given
            // order, and IsRegistered follows their is_register flags.
            var data = new ChallengeActiveData(new Dictionary<string, object>
            {
                ["items"] = new List<object>
                {
                    new Dictionary<string, object> { ["id"] = 2, ["is_register"] = 0 },
                    new Dictionary<string, object> { ["id"] = 1, ["is_register"] = 1 },
                    new Dictionary<string, object> { ["id"] = 9, ["is_register"] = 1 }
                }
            });

            Assert.Equal(new[] { 2, 1 }, data.Challenges.Select(x => x.Id));
            Assert.False(data.IsRegistered(data.Challenges[0]));
            Assert.True(data.IsRegistered(data.Challenges[1]));
        }

        #endregion
    }
}
