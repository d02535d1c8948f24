/*
 * Plays the fish hook mini game through GameRun with its own settings and script, serving a
 * fish_hook.json made by merging changes into the sample. Each job test checks the dumps and the
 * player prefs GameRun reports after the run. Play supplies the shared start: type a name,
 * confirm, press Play. The rule tests build the FishHookUI prefab over a bare BCFishHookController
 * via UI(), then call its methods directly and read PlayerPrefs and its texts.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Studio;
using Studio.BC;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The fish hook game: a catch, a bomb on a shield, the shop's unpaid buy, the leaderboard and a
    // finished ad, run with the fish hook settings; then the rules (the bomb's loss, game over, replay and the stars, the ad button's cooldown and daily limit).
    public class FishHookTests
    {
        // The sample fish hook data with some values changed.
        static string Data(string changes)
        {
            var data = JObject.Parse(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/resource/fish_hook.json")));
            // Properties named in changes replace the sample's values; all others stay as in the
            // sample file.
            data.Merge(JObject.Parse(changes));
            return data.ToString();
        }

        /// <summary>
        /// ServerFiles serves the merged text at the resource path in place of the sample file.
        /// </summary>
        static GameRun Game(string changes = "{}") => new GameRun
        {
            SettingsFile = "stubs/Player/fishhook.json",
            Script = "stubs/Server/scripts/fishhook.json",
            ServerFiles = { ["resource/fish_hook.json"] = Data(changes) }
        };

        static string Play(GameRun run, params string[] then) =>
            run.Run(new[] { "wait 4", "type NameField Bob", "click ConfirmButton", "click PlayButton", "wait 1" }.Concat(then).ToArray());

        #region Jobs

        [Fact]
        public void AShotAtAFishReelsItInAndAddsItsReward()
        {
            // A pinned x and a one-unit y range make the fish's position predictable for the fixed
            // tap.
            var run = Game("{\"spawn_time\": 1000, \"bomb_spawn_time\": 1000, \"min_x\": 250, \"max_x\": 250, \"min_y\": -50, \"max_y\": -49}");
            var output = Play(run, "tap 890 310", "wait 3", "dump");
            var dump = GameRun.LastDump(output);

            // Path scale 100 × 0.5–1, so scale / 5 − 6 is 4 to 14.
            var reward = int.Parse(Regex.Match(dump, "BigFishFX\n\\s+GoldText \"(\\d+)\"").Groups[1].Value);
            Assert.InRange(reward, 4, 14);
            Assert.Contains("PointTxt \"1.0" + reward.ToString("00") + "\"", dump);
            Assert.Equal(1000 + reward, (int)run.PrefsAfter["fishhook_point"]);
            Assert.Equal("Bob", (string)run.PrefsAfter["FishHook_Name"]);
            // Neither the fish (id 1) nor its path (kind 1) is left: both are back in their pools.
            Assert.DoesNotMatch(@"\n\s*1\n", dump);
            // A fish catch leaves all three shields.
            Assert.Contains("BombPointTxt \"3\"", dump);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AShotAtABombTakesAShieldAndNoPoints()
        {
            // The short bomb_spawn_time means the tap lands on a bomb.
            var run = Game("{\"spawn_time\": 1000, \"bomb_spawn_time\": 0.05}");
            var output = Play(run, "tap 671 0", "wait 2", "dump");
            var dump = GameRun.LastDump(output);

            // The shield count falls from 3 to 2, the points stay at 1000, and the prefs keep the
            // lower shield count.
            Assert.Contains("BombPointTxt \"2\"", dump);
            Assert.Contains("PointTxt \"1.000\"", dump);
            Assert.Contains("gift_open", dump);
            Assert.Equal(2, (int)run.PrefsAfter["fishhook_bomb"]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AShopPackBoughtUnpaidShowsTheFailedMessageAndGivesNoPointsAndTheLeaderboardShowsThemAndCloses()
        {
            // Dump 1 is the shop, dump 2 follows the unpaid buy, dump 3 is the leaderboard, and
            // dump 4 follows closing it.
            var output = Play(Game(), "click AddPointButton", "wait 1", "dump", "click btnBuy", "wait 1", "dump",
                "click LeaderBoardButton", "wait 1", "dump", "click FishHook_LeaderboardView/CloseButton", "wait 1", "dump");
            var dumps = output.Split("> dump");

            Assert.Contains("purchaseItemView(Clone)\n                  txtName \"Gold\"\n                  txtQuantity \"1.000\"", dumps[1]);
            Assert.Contains("[store] purchase fishhook.gold1000: not paid", output);
            Assert.Contains("FishHook_GemView", dumps[2]);
            Assert.Contains("MessageBox\n          Text \"The store is not available right now.\"", dumps[2]);
            Assert.Contains("PointTxt \"1.000\"", dumps[2]);
            Assert.Contains("txtRank \"2\"\n              txtName \"Coral\"\n              txtValue \"2.500\"", dumps[3]);
            // The player's own row comes from the name typed at the start and the unchanged 1000
            // points.
            Assert.Contains("myRank\n          txtRank \"3\"\n          txtName \"Bob\"\n          txtValue \"1.000\"", dumps[3]);
            Assert.DoesNotContain("FishHook_LeaderboardView", dumps[4]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AFinishedAdAddsItsRewardAndLocksTheButtonForItsCooldown()
        {
            var run = Game();
            // The second click is refused because the button is locked, and GameRun logs the
            // refusal.
            var output = Play(run, "click AdsButton", "wait 1.5", "dump", "click AdsButton");
            var dump = GameRun.LastDump(output);

            // The ad adds 100 to 199 points on top of the starting 1000.
            Assert.InRange((int)run.PrefsAfter["fishhook_point"], 1100, 1199);
            Assert.Contains("PointTxt \"" + Utils.ToMoneyFormat((int)run.PrefsAfter["fishhook_point"]) + "\"", dump);
            Assert.Contains("MessageBox\n    Text \"Thanks for watching! Points added.\"", dump);
            Assert.Contains("AdsButton [button, not interactable]", dump);
            Assert.Contains("click: no active, interactable button AdsButton", output);
            Assert.DoesNotContain("Exception", output);
        }

        #endregion

        #region Rules

        // The fish hook UI asset over a controller that has started playing (no messages run).
        static BCFishHookUIController UI()
        {
            // Each call starts the engine loop in a new temporary directory, with its output
            // discarded.
            EngineLoop.Output = TextWriter.Null;
            EngineLoop.Start(Directory.CreateTempSubdirectory("fishhook-tests-").FullName);
            var effects = JObject.Parse(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/bundles/effects")));
            var ui = PrefabData.Build("FishHookUI", effects["assets"]["FishHookUI"], null, true).GetComponent<BCFishHookUIController>();
            var fishHook = new GameObject("FishHookGo").AddComponent<BCFishHookController>();
            fishHook.BombContent = new GameObject("BombContent").transform;
            // The private _pathManager field gets an empty list before Init runs.
            typeof(BCFishHookController).GetField("_pathManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fishHook, new List<BCFishPath>());
            ui.Init(fishHook);
            return ui;
        }

        [Fact]
        public void ABombTakesAShieldFirstThenPointsAndZeroPointsIsGameOver()
        {
            var ui = UI();
            Assert.Equal("1.000", ui.PointTxt.text);
            Assert.Equal("3", ui.BombPointTxt.text);

            // With shields left, a bomb takes one shield and no points: shields go from 3 to 2 and
            // points stay at 1000.
            ui.LosingPoint(-80, new GameObject("BombBubble"));
            Assert.Equal("2", ui.BombPointTxt.text);
            Assert.Equal(2, PlayerPrefs.GetInt("fishhook_bomb"));
            Assert.Equal(1000, PlayerPrefs.GetInt("fishhook_point"));

            // Shields floor at zero, so taking 5 from 2 leaves 0, not -3.
            ui.AddBombPoint(-5);
            Assert.Equal("0", ui.BombPointTxt.text);
            Assert.Equal(0, PlayerPrefs.GetInt("fishhook_bomb"));
            // Without shields the bomb costs its 80 points, 1000 to 920, which is not yet game
            // over.
            ui.LosingPoint(-80, new GameObject("BombBubble"));
            Assert.Equal(920, PlayerPrefs.GetInt("fishhook_point"));
            Assert.False(ui.CheckGameOver());
            Assert.False(ui.GameOverObject.activeSelf);

            // Points floor at zero, so taking 1000 from 920 leaves 0, and zero points is game
            // over.
            ui.AddPoint(-1000);
            Assert.Equal(0, PlayerPrefs.GetInt("fishhook_point"));
            Assert.Equal("0", ui.PointTxt.text);
            Assert.True(ui.GameOverObject.activeSelf);
            Assert.True(ui.CheckGameOver());
        }

        [Fact]
        public void ReplayKeepsTheScoreAndEachLostHealthHidesAStarUntilTheLastEndsTheGame()
        {
            var ui = UI();
            ui.StarList = new List<GameObject> { new GameObject("Star1"), new GameObject("Star2") };
            // Replay keeps the 1000 points and clears game over.
            ui.OnReplayButtonClick();
            Assert.Equal("1.000", ui.PointTxt.text);
            Assert.False(ui.CheckGameOver());

            // Each lost health hides the last visible star. Losing the final one shows the menu.
            ui.LoseHealth();
            Assert.True(ui.StarList[0].activeSelf);
            Assert.False(ui.StarList[1].activeSelf);
            Assert.False(ui.MenuObject.activeSelf);
            ui.LoseHealth();
            Assert.False(ui.StarList[0].activeSelf);
            Assert.True(ui.MenuObject.activeSelf);
        }

        [Fact]
        public void TheAdButtonWaitsForItsCooldownAndTheDailyLimitLocksIt()
        {
            // Update, HandleAdResult and OnEnable are non-public, so Call invokes them by
            // reflection.
            var ads = UI().AdsController;
            void Call(string method, params object[] args) => typeof(BCAdsController).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ads, args);
            BCConfig.Api.AdCountDown = 10;
            BCConfig.Api.TotalAdViewToday = 3;
            BCModel.Api.AccountInfo.TotalAdViewToday = 0;
            BCModel.Api.AccountInfo.CountDownViewAd = 5;

            // A countdown of 5 out of 10 locks the button with the fader half filled; at 10 it
            // unlocks.
            Call("Update");
            Assert.False(ads.AdsButton.interactable);
            Assert.Equal(0.5f, ads.Fader.fillAmount);
            BCModel.Api.AccountInfo.CountDownViewAd = 10;
            Call("Update");
            Assert.True(ads.AdsButton.interactable);

            var rewarded = 0;
            ads.OnCompleteViewAds = () => rewarded++;
            BCModel.Api.AccountInfo.TotalAdViewToday = 3;
            // A finished ad fires the reward once. With today's views at the limit of 3, the
            // button locks with a full fader.
            Call("HandleAdResult", UnityEngine.Advertisements.ShowResult.Finished);
            Assert.Equal(1, rewarded);
            Assert.False(ads.AdsButton.interactable);
            Assert.Equal(1f, ads.Fader.fillAmount);

            ads.AdsButton.interactable = true;
            // Re-enabling the controller locks the button again while the daily limit is reached.
            Call("OnEnable");
            Assert.False(ads.AdsButton.interactable);
        }

        #endregion
    }
}
