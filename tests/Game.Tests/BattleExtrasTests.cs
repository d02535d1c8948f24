/*
 * Drives the whole game through GameRun command lists: each test enters the battle the same way,
 * adds its own waits, clicks, taps and dumps, and then asserts on the text of the run's output.
 * Dumps are printed scene trees indented by two spaces a level, so each asserted snippet pins
 * names, order and nesting at once. Server traffic shows as "[server] socket NAME {json" lines,
 * matched by their opening. Every test ends by requiring that no exception was logged anywhere in
 * the run.
 */
using Xunit;

namespace Game.Tests
{
    // The battle's extras: its pushes and buttons beyond fire and catch, run with the battle_extras script,
    // the special fish and the one-two-three with battle_special, the idle kick with afk_kick_seconds 3.
    public class BattleExtrasTests
    {
        /// <summary>
        /// Every run waits 4 s before clicking the Battle button. The script name is joined to the
        /// server scripts folder, and the caller's commands run after that click in the order
        /// given.
        /// </summary>
        static string Enter(string script, params string[] then) => new GameRun { Prefs = GameRun.SamplePrefs, Script = "stubs/Server/scripts/" + script }
            .Run(new[] { "wait 4", "click Central/BattleButton" }.Concat(then).ToArray());

        [Fact]
        public void PushesShowQuestsRewardsChatGiftWingJackpotWorldBossAndTheExpPopupWhoseButtonResetsTheGun()
        {
            // Each dump as soon as its push shows: SPAWN_BOSS's jackpot (the counts start from its nTSP 40 and remaining_time
            // 60), the gift a second later, the rewards and the exp popup two seconds after that (the gold counted up 2 s on).
            var output = Enter("battle_extras.json", "wait Jackpot", "dump", "wait GiftItemUserVisible", "dump", "wait EquipmentExpNotify", "wait 2", "dump",
                "click ResetButton", "wait 1", "dump");
            // The first dump is taken as soon as the jackpot shows, so it already holds the
            // quests, desk gold, level-up item, chat, wing, gems and world boss that came with or
            // before that push.
            var first = GameRun.Dump(output, 1);

            Assert.Contains("RoomQuest\n        DescText \"Catch 10 fish together\"\n        ProgressText \"4/10\"", first);
            Assert.Contains("DescText \"Catch 5 fish\"\n        ProgressText \"5/5\"", first);
            Assert.Contains("Desk0\n        GoldText \"125.000\"\n        TaskButton [button]", first);
            Assert.Contains("LevelUpItem(Clone)\n          ItemView\n            txtQuantity \"x1k\"", first);
            Assert.Contains("Item [image h_icon_3]", first);
            Assert.Contains("ChatText \"Nice shot!\"\n        WingImage [image wing_1]", first);
            Assert.Contains("GemText \"25\"", first);
            // The alternation allows for a one-second tick that may land before the dump: 40 read
            // at once, or 39 a tick later.
            Assert.Matches("WorldBoss\n        FishImage \\[image boss_20\\]\n        TimeText \"(40|39) seconds\"", first);
            Assert.Contains("MultipleText \"x50 - x500\"", first);
            // In the same way, a remaining_time of 60 reads as 1 minutes until the first tick and
            // 59 seconds after it.
            Assert.Matches("Jackpot\n        TimeText \"(1 minutes|59 seconds)\"", first);
            Assert.Contains("PriceText \"5.000.000\"", first);
            Assert.Contains("TopPriorityContent\n        GiftItemUserVisible\n          ItemImage [image card_1]", GameRun.Dump(output, 2));

            // The third dump comes 2 s after the exp popup shows, by which time the rewards have
            // been counted up.
            var after = GameRun.Dump(output, 3);
            // By now the jackpot has closed, and the rewards have raised the own desk's gold from
            // 125.000 to 225.000, which is 100.000 more.
            Assert.DoesNotContain("Jackpot", after);
            Assert.Contains("Desk0\n        GoldText \"225.000\"", after);
            Assert.Contains("Desk1\n        GoldText \"93.000\"", after);
            // The popup names the gun it resets to. Clicking its ResetButton sends
            // CHANGE_BATTLE_GUN for gun 1, and the fourth dump shows the popup gone.
            Assert.Contains("EquipmentExpNotify\n      ResetButton [button]\n      Image [image gun_1]\n      txtName \"Basic gun\"", after);
            Assert.Contains(@"[server] socket CHANGE_BATTLE_GUN {""GunID"":1,", output);
            Assert.DoesNotContain("EquipmentExpNotify", GameRun.Dump(output, 4));
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// The clicks run back to back with no waits, each using the panel an earlier one opened: a
        /// wing from the wing panel, the other desk's info, a quick chat from the chat panel, a
        /// lucky-match card and the desk's TaskButton. One dump follows; then the info panel is
        /// closed and a tap fires before the second dump.
        /// </summary>
        [Fact]
        public void DeskButtonsPickAWingShowAnotherPlayerAndChatAndACardShowsItsSpin()
        {
            var output = Enter("battle_extras.json", "wait Jackpot", "click Desk0/AvatarButton", "click ChangeWingPanel/Wing(Clone)", "click Desk1/AvatarButton",
                "click ChatButton", "click QuickChatPanel/Chat(Clone)", "click UserQuest/UserQuest/Card1", "click Desk0/TaskButton", "wait 1", "dump",
                "click OtherUserInfo/CloseButton", "tap 900 500", "wait 1", "dump");
            var dump = GameRun.Dump(output, 1);

            Assert.Contains(@"[server] socket CHANGE_WING {""id"":1,", output);
            // The chat and the chosen wing land on the own desk's row, in the order ChatText,
            // WingImage, AvatarImage.
            Assert.Contains("\n        ChatText \"Hello!\"\n        WingImage [image wing_1]\n        AvatarImage [image avatar_1]", dump);
            // Once a wing is picked, the wing panel has closed.
            Assert.DoesNotContain("ChangeWingPanel", dump);
            Assert.Contains(@"[server] socket GET_OTHER_USER_INFO {""UserID"":2002,", output);
            Assert.Contains("OtherUserInfo\n      CloseButton [button]\n      AvatarImage [image avatar_2]\n      NickText \"Marlin\"\n      LevelText \"20\"\n      GoldText \"88.000\"\n      VipText \"VIP 3\"", dump);
            Assert.Contains(@"[server] socket USER_CHAT {""id"":1,", output);
            Assert.Contains(@"[server] socket LUCKY_MATCH_SPIN {""index"":1,", output);
            Assert.Contains("RewardImage [image h_icon_1]\n          RewardText \"1.000\"", dump);
            // The leaderboard still shows its Panel at the first dump.
            Assert.Contains("RightScene_LeaderBoard\n        Panel", dump);

            var shot = GameRun.Dump(output, 2);
            Assert.DoesNotContain("OtherUserInfo", shot);
            Assert.Contains("[server] socket USER_FIRE", output);
            // Only the text after RightScene_LeaderBoard is searched, because other names in the
            // tree contain Panel. If the leaderboard node were missing, IndexOf would give -1 and
            // Substring would throw, failing the test.
            Assert.DoesNotContain("Panel", shot.Substring(shot.IndexOf("RightScene_LeaderBoard")));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void SpecialFishDeliverTheirItemsAndTheLightChainAndTheBlackHoleReportTheirFish()
        {
            // After the first dump, taken when fish 804 shows its bubble, the run dumps every 0.5
            // s sixteen times, 8 s in all. Repeat yields the same two-command array sixteen times,
            // and SelectMany flattens these into 32 commands.
            var output = Enter("battle_special.json", new[] { "wait 804/ItemBubble(Clone)", "dump" }.Concat(Enumerable.Repeat(new[] { "wait 0.5", "dump" }, 16).SelectMany(x => x)).ToArray());
            // dumps holds the output from the first half-second wait on, so the assertions below
            // pass if any of those sixteen dumps matches.
            var dumps = output.Substring(output.IndexOf("> wait 0.5"));

            Assert.Contains("804\n              ItemBubble(Clone)\n                img [image card_1]", GameRun.Dump(output, 1));
            Assert.Contains("FishItemDelivery\n          itemView\n            Border [image m_Sprite]\n            Item [image card_1]", dumps);
            Assert.Contains("SpinFx\n          LuckyFly", dumps);
            // Only lines indented at least eight spaces may come between Desk0 and
            // FishItemDelivery. So the delivery must sit inside the desk's subtree, and a sibling
            // of Desk0 in between breaks the match.
            Assert.Matches(@"Desk0\n(        .*\n)*        FishItemDelivery\n", dumps);
            // The chained catch reports fish 801 with 801 and 802 in its ids list. The catch at
            // 279 reports 805 with only 806.
            Assert.Contains(@"[server] socket USER_CATCH_SPECIAL_FISH {""FishID"":801,""effect_id"":2,""ids"":[801,802],""GunID"":1,", output);
            Assert.Contains("NetContent\n        BlackHoleFx\n", dumps);
            Assert.Contains(@"[server] socket USER_CATCH_SPECIAL_FISH {""FishID"":805,""effect_id"":4,""ids"":[806],""GunID"":1,", output);
            // The last dump, 8 s on, shows the black hole effect finished and the own gold at
            // 125.069 after the special catches.
            Assert.DoesNotContain("BlackHoleFx", GameRun.LastDump(output));
            Assert.Contains("Desk0\n        GoldText \"125.069\"", GameRun.LastDump(output));
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Each pick gets 3.5 s, or 3.3 s for the third, for its result to show, and a further 2.5
        /// s or 1.5 s before the next pick. The final 3 s lets the quit close the view.
        /// </summary>
        [Fact]
        public void OneTwoThreeOpensAfterTheCatchAndPlaysAWinADrawAndALossThenQuits()
        {
            var output = Enter("battle_special.json", "wait OneTwoThreeView", "wait 1", "dump", "click ScissorsButton", "wait 3.5", "dump", "wait 2.5", "click HammerButton", "wait 3.5", "dump",
                "wait 1.5", "click BagButton", "wait 3.3", "dump", "wait 3", "dump");

            // Worked gold trail: 500 at the start and staked on the first play. The win makes it
            // 1000, which the second play stakes. The draw keeps 1000 with a shown reward of 2000.
            // The loss leaves 0, which the quit reports.
            Assert.Contains(@"[server] socket FISH_GAME_START {""FishID"":701,""fish_game_id"":1,""current_gold"":500,", output);
            Assert.Contains("OneTwoThreeView\n", GameRun.Dump(output, 1));
            Assert.Contains("TimesPlaytxt \"Plays: 3/3\"\n      CatchFishGoldtxt \"500\"\n      RewardGoldtxt \"1000\"\n      CurrentGoldtxt \"500\"", GameRun.Dump(output, 1));
            Assert.Contains(@"[server] socket FISH_GAME_PLAY {""one_two_three_id"":1,""current_gold"":500,", output);
            Assert.Contains("OneTwoThreeView\n      Win\n", GameRun.Dump(output, 2));
            Assert.Contains(@"[server] socket FISH_GAME_PLAY {""one_two_three_id"":2,""current_gold"":1000,", output);
            Assert.Contains("OneTwoThreeView\n      Draw\n", GameRun.Dump(output, 3));
            Assert.Contains("RewardGoldtxt \"2000\"\n      CurrentGoldtxt \"1000\"", GameRun.Dump(output, 3));
            Assert.Contains(@"[server] socket FISH_GAME_PLAY {""one_two_three_id"":3,", output);
            Assert.Contains("OneTwoThreeView\n      Lose\n", GameRun.Dump(output, 4));
            Assert.Contains(@"[server] socket FISH_GAME_QUIT {""current_gold"":0,", output);
            Assert.DoesNotContain("OneTwoThreeView", GameRun.Dump(output, 5));
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// The idle settings file sets the idle limit, and the tap is the last request. The first
        /// dump comes 2 s after the tap, before the kick, and the second comes 5 s after it, past
        /// the kick.
        /// </summary>
        [Fact]
        public void IdleKickQuitsAfterTheIdleSecondsSinceTheLastRequestAndShowsItsBox()
        {
            var output = new GameRun { Prefs = GameRun.SamplePrefs, SettingsFile = "stubs/Player/battle_idle.json", Script = "stubs/Server/scripts/battle_extras.json" }
                .Run("wait 4", "click Central/BattleButton", "wait Jackpot", "tap 900 500", "wait 2", "dump", "wait 3", "dump");

            Assert.Contains("Desk0", GameRun.Dump(output, 1));
            // Only the output before the first dump command is searched, so this proves no quit
            // went out in the first 2 s.
            Assert.DoesNotContain("USER_QUIT_BATTLE", output.Substring(0, output.IndexOf("> dump")));
            // Over the whole run the quit request goes out exactly once.
            Assert.Equal(1, GameRun.Count(output, "[server] socket USER_QUIT_BATTLE"));
            var kicked = GameRun.Dump(output, 2);
            // After the kick the player is back on Central, with the message box explaining the
            // idle quit.
            Assert.Contains("Central", kicked);
            Assert.Contains("MessageBox\n    Text \"You left the battle after being idle too long.\"", kicked);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
