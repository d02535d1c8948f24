/*
 * Runs scripted game sessions against server scripts and checks two things: the UI trees the
 * client dumps, and the socket messages it sends. It then checks the per-mode handlers that
 * GameBattleData picks for the tournament and PK states. GameRun.Run carries out its commands in
 * order, and GameRun.Dump(output, n) picks out the n-th "dump", so each assertion is tied to one
 * moment of the run. The last test sets static Api fields and the global game state, so it
 * restores them in finally for the tests that follow.
 */
using Newtonsoft.Json.Linq;
using Studio;
using Studio.BC;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Tournament and PK match: the tournament notice's enter into the battle with its rank, quick buy (its id)
    // and quit; the PK match from the waiting room to the lobby; then the rules (each mode's battle actions).
    public class TournamentTests
    {

        [Fact]
        public void TheNoticeEntersTheTournamentBattleWithItsRankAndQuitLeavesIt()
        {
            // Dumps in order: 1 is the notice, 2 is the battle just after entering, 3 is after two
            // taps, 4 is after the quick-buy clicks and taps, and 5 is after quitting to the
            // lobby. "wait ListBone/501" holds until that node exists, the same fish id that later
            // appears in the catch message.
            var output = new GameRun { Prefs = GameRun.SamplePrefs, Script = "stubs/Server/scripts/tournament.json" }.Run("wait ChallengeNotifyView", "dump",
                "click ChallengeNotifyView/EnterButton", "wait ListBone/501", "dump", "tap 900 500", "wait 2", "tap 900 500", "wait 1", "dump",
                "click ChallengeQuickBuyView/BuyButton", "wait 1", "tap 900 500", "wait 1", "tap 900 500", "wait 1", "dump",
                "click Battle/SettingButton", "click SettingPanel/QuitButton", "wait 2", "dump");

            Assert.Contains("DescText \"The tournament is starting. Join now!\"", GameRun.Dump(output, 1));
            // The login goes to the BanCaChallenge zone even though a tournament is being entered.
            Assert.Contains(@"[server] socket $login {""user"":""captain"",""pass"":""standin-token"",""zone"":""BanCaChallenge""", output);
            Assert.Contains(@"[server] socket TOURNAMENT_ENTER {""id"":7,""type"":1,""key1"":""tournament-key-1""", output);
            var battle = GameRun.Dump(output, 2);
            // The newline and deeper indent mean GoldText must sit directly under Desk0 in the
            // dumped tree, not just somewhere in it.
            Assert.Contains("Desk0\n        GoldText \"100\"", battle);
            Assert.Contains("RankText \"5\"\n        ClassText \"Bronze class\"", battle);
            Assert.Contains("Popup\n    TournamentFloatView", battle);
            // Entering the battle must close the notice that led to it.
            Assert.DoesNotContain("ChallengeNotifyView", battle);
            // Fire and catch are checked against the whole output, because Contains on the output
            // proves the messages were sent but not when or in what order.
            Assert.Contains(@"[server] socket CHALLENGE_USER_FIRE {""GunID"":1,", output);
            Assert.Contains(@"[server] socket CHALLENGE_USER_CATCH_FISH {""ListGun"":[{""GunID"":1,""ListFish"":[{""ListFishID"":[501]", output);
            var quickBuy = GameRun.Dump(output, 3);
            // By the third dump the rank has changed from 5 to 2, and the quick-buy view shows
            // 2.000 received for 200, formatted with dot thousands.
            Assert.Contains("RankText \"2\"", quickBuy);
            Assert.Contains("txtReceive \"2.000\"\n      txtCost \"200\"", quickBuy);
            Assert.Contains(@"[server] socket CHALLENGE_QUICK_BUY {""id"":7,", output);
            // The quick-buy popup is still open after buying.
            Assert.Contains("Popup\n    ChallengeQuickBuyView", GameRun.Dump(output, 4));
            Assert.Contains(@"[server] socket TOURNAMENT_USER_QUIT_BATTLE {""id"":7,", output);
            // Quitting sends both the tournament quit and the server-left message; as elsewhere,
            // only their presence is checked, not their order.
            Assert.Contains(@"[server] socket EXTEND_SERVER_LEFT {""type"":2,", output);
            var back = GameRun.Dump(output, 5);
            Assert.Contains("Main\n    Central", back);
            Assert.DoesNotContain("Desk0", back);
            Assert.DoesNotContain("TournamentFloatView", back);
            Assert.DoesNotContain("ChallengeQuickBuyView", back);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ThePKMatchPlaysForPointsThenGoesBackToTheLobbyWithoutThePKButton()
        {
            // Three dumps: the match right after entering, 1.5 seconds after one tap, and 3
            // seconds later, by which time the match has ended and the client is back in the
            // lobby.
            var output = new GameRun { Prefs = GameRun.SamplePrefs, Script = "stubs/Server/scripts/pk_match.json" }.Run("wait 5",
                "click Central/PKButton", "wait ListBone/501", "dump", "tap 900 500", "wait 1.5", "dump", "wait 3", "dump");

            var match = GameRun.Dump(output, 1);
            // Entering the match must leave no waiting room behind.
            Assert.DoesNotContain("PKWaitingRoomView", match);
            Assert.Contains("Desk0\n        GoldText \"10\"", match);
            Assert.Contains("NickText \"Marlin\"", match);
            Assert.Contains("PointText \"0\"", match);
            Assert.Contains(@"[server] socket PK_USER_FIRE {""GunID"":1,", output);
            Assert.Contains(@"[server] socket PK_USER_CATCH_FISH {""ListGun"":[{""GunID"":1,""ListFish"":[{""ListFishID"":[501]", output);
            var caught = GameRun.Dump(output, 2);
            // One shot costs one from the 10 shown, and the catch of fish 501 adds 20 points.
            Assert.Contains("Desk0\n        GoldText \"9\"", caught);
            Assert.Contains("PointText \"20\"", caught);
            var back = GameRun.Dump(output, 3);
            Assert.Contains("Main\n    Central", back);
            Assert.DoesNotContain("Desk0", back);
            // After the match the lobby no longer offers the PK button.
            Assert.DoesNotContain("PKButton", back);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TournamentsPlayAsChallengesButQuitTheTournamentAndPKMatchesSpendBulletsThatCannotBeBought()
        {
            var views = JObject.Parse(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/bundles/views")));
            // Builds the Battle prefab from the bundled views JSON without running a scene, only
            // to have a real BCBattleController to hand to the battle data.
            var battle = PrefabData.Build("Battle", views["assets"]["Battle"], null, true).GetComponent<BCBattleController>();
            var data = new GameBattleData();
            try
            {
                // SetUpBattleData reads both BCBattleController.Api and the global game state, so
                // both are set before each call.
                BCBattleController.Api = battle;
                BCConfig.Api.GameState = GAME_STATE.TOURNAMENT;
                data.SetUpBattleData();
                // A tournament allows buying more and does not spend ammo; running short opens
                // quick buy, and catches go to the challenge controller.
                Assert.Equal((true, false), (data.isBuyMore, data.isUseAmmo));
                Assert.Equal(nameof(BCBattleController.ShowQuickBuy), data.NotEnoughMoneyAction.Method.Name);
                Assert.Equal(nameof(BCChallengeController.AddCatchFish), data.AddCatchFish.Method.Name);
                Assert.NotNull(data.QuitBattle);

                BCConfig.Api.GameState = GAME_STATE.PK;
                data.SetUpBattleData();
                // A PK match spends ammo and offers nothing to buy, so NotEnoughMoneyAction is
                // null and there is no purchase path.
                Assert.Equal((false, true), (data.isBuyMore, data.isUseAmmo));
                Assert.Equal(nameof(BCPKController.SendFire), data.SendUserFire.Method.Name);
                // In PK, catches are handled by the battle controller instance itself rather than
                // a mode controller.
                Assert.Same(battle, data.AddCatchFish.Target);
                Assert.Null(data.NotEnoughMoneyAction);
                Assert.Equal(nameof(BCPKController.QuitMatch), data.QuitBattle.Method.Name);
            }
            finally
            {
                // Put the shared statics back so later tests start in the lobby state with no
                // battle controller.
                BCBattleController.Api = null;
                BCConfig.Api.GameState = GAME_STATE.LOBBY;
            }
        }
    }
}
