/*
 * Tests the battle in two ways. The Jobs region drives whole runs through GameRun with a server
 * script and asserts on dumped scene trees and logged socket requests. The Rules region builds the
 * Battle view asset directly, logs a player in through LoginBattle and calls the controller's
 * methods with no server messages. Those Rules tests set static state, the controller Api and the
 * game state, through Battle, and put it back through Reset in a finally block, so a failed
 * assertion does not leave a battle behind for later tests.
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
    // The battle: enter and quit, fish on their paths, fire and catch, run with the battle script; then the
    // rules underneath (station flipping, the money check and the bullet content, catch batching).
    public class BattleTests
    {
        /// <summary>
        /// Enters the battle the same way as the extras tests, but on battle.json.
        /// </summary>
        static string Enter(params string[] then) => new GameRun { Prefs = GameRun.SamplePrefs, Script = "stubs/Server/scripts/battle.json" }
            .Run(new[] { "wait 4", "click Central/BattleButton" }.Concat(then).ToArray());

        #region Jobs

        /// <summary>
        /// The run enters the battle twice. The quit from the settings panel gets 2 s to land on
        /// Central, and then Battle is clicked again. So QUICK_PLAY is counted twice, while each
        /// quit request goes out once.
        /// </summary>
        [Fact]
        public void BattleButtonShowsTheDesksThatJoinAndLeaveAndQuitGoesBackToCentral()
        {
            // From the first fish on (0.5 s after LOGIN_BATTLE): Shark joins 0.5 s on and leaves 3 s on, Marlin fires 1 s on.
            var output = Enter("wait ListBone/501", "wait 2", "dump", "wait 3", "dump", "click Battle/SettingButton", "click SettingPanel/QuitButton", "wait 2", "dump",
                "click Central/BattleButton", "wait ListBone/501", "dump");
            var first = GameRun.Dump(output, 1);

            Assert.Contains(@"[server] socket $login {""user"":""captain"",""pass"":""standin-token"",""zone"":""BanCaBattle""", output);
            Assert.Contains(@"[server] socket QUICK_PLAY {""key1"":""battle-key-1"",""key2"":""battle-key-2"",""key3"":""battle-key-3""}", output);
            // Battle replaces Central at the top level, and no Loading node is left at the
            // two-space level.
            Assert.Contains("  Battle\n    Battle\n", first);
            Assert.DoesNotContain("Central", first);
            Assert.DoesNotContain("\n  Loading\n", first);
            // The snippet spans consecutive lines, so each desk must list its texts and images in
            // exactly this order.
            Assert.Contains("Desk0\n        GoldText \"125.000\"\n        AvatarImage [image avatar_1]\n        NickText \"Captain\"\n        LevelText \"12\"\n        GemText \"350\"", first);
            Assert.Contains("Desk1\n        GoldText \"87.999\"\n        WingImage [image wing_1]\n        AvatarImage [image avatar_2]\n        NickText \"Marlin\"", first);
            Assert.Contains("NickText \"Shark\"", first);
            Assert.DoesNotContain("Shark", GameRun.Dump(output, 2));

            Assert.Equal(1, GameRun.Count(output, "[server] socket USER_QUIT_BATTLE"));
            Assert.Equal(1, GameRun.Count(output, "[server] socket EXTEND_SERVER_LEFT"));
            var quit = GameRun.Dump(output, 3);
            Assert.Contains("Main\n    Central", quit);
            Assert.DoesNotContain("Desk0", quit);
            // After re-entering, the other player's desk is shown again from the new login.
            Assert.Contains("NickText \"Marlin\"", GameRun.Dump(output, 4));
            Assert.Equal(2, GameRun.Count(output, "[server] socket QUICK_PLAY"));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void SpawnedFishStandOnTheirPathsAndClearFishLeavesTheBoss()
        {
            // The boss comes 3 s after SPAWN_BOSS (BirthTime 0), while its appear effect plays (6 s); CLEAR_FISH 4 s later sweeps the sea 2 s on.
            var output = Enter("wait ListBone/900", "dump", "wait ClearFish", "wait 0.5", "dump");
            var spawned = GameRun.Dump(output, 1);

            // Group 50's three fish hang under numbered bones 0 to 2 of one ListBone, while groups
            // 1 and 2 each hold a single fish directly under theirs.
            Assert.Contains("FishContent\n        1\n          ListBone\n            501\n        2\n          ListBone\n            502\n", spawned);
            Assert.Contains("50\n          ListBone\n            0\n              601\n            1\n              602\n            2\n              603\n", spawned);
            Assert.Contains("90\n          ListBone\n            900\n", spawned);
            Assert.Contains("BossAppearFX\n          Fish\n            Image [image boss_20_gold]", spawned);
            var cleared = GameRun.Dump(output, 2);
            // After the sweep only group 90 is left. Desk0 follows right after it, so no other
            // group remains in FishContent.
            Assert.Contains("FishContent\n        90\n          ListBone\n            900\n      Desk0", cleared);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TapFiresAndTheCaughtFishGoesWithItsGoldAndEffect()
        {
            // One tap fires one bullet of multiple 1 from gun 1. The hit puts fish 501 into that
            // gun's batch in the catch request.
            var output = Enter("wait ListBone/501", "tap 900 500", "wait 2.5", "dump");
            var dump = GameRun.LastDump(output);

            Assert.Contains(@"[server] socket USER_FIRE {""GunID"":1,""BulletMultiple"":1,""Angle"":[39.0194],""LockedFishID"":0,", output);
            Assert.Contains(@"[server] socket USER_CATCH_FISH {""ListGun"":[{""GunID"":1,""ListFish"":[{""ListFishID"":[501],""BulletMultiple"":1,""skill_effect_list"":[]}]}],", output);
            // The catch removes only the fish it names: 501 is gone while 502 stays.
            Assert.DoesNotContain("501", dump);
            Assert.Contains("502", dump);
            Assert.Contains("SmallFishFX\n          GoldText \"20\"", dump);
            // Worked: 125.000 minus the shot's 1 gold plus the 20 shown by SmallFishFX gives
            // 125.019.
            Assert.Contains("Desk0\n        GoldText \"125.019\"", dump);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ACatchMadeWhileTheLastCatchIsUnansweredGoesOutAfterTheReply()
        {
            // The PK match's catch reply comes 2 s late; the second shot's catch, made meanwhile, waits for it.
            var script = File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/scripts/pk_match.json"));
            // Group 1 captures the reply object that the script gives straight back to
            // PK_USER_CATCH_FISH. The pattern needs that object on one line, followed by a comma.
            var reply = Regex.Match(script, @"""PK_USER_CATCH_FISH"": (\{.*\}),").Groups[1].Value;
            // The direct reply becomes null, and the same object is prepended to the script's
            // PK_USER_CATCH_FISH list as a push 2 s later. So the first catch stays unanswered for
            // 2 s.
            script = script.Replace(@"""PK_USER_CATCH_FISH"": " + reply, @"""PK_USER_CATCH_FISH"": null")
                .Replace(@"""PK_USER_CATCH_FISH"": [", @"""PK_USER_CATCH_FISH"": [ { ""delay"": 2, ""push"": ""PK_USER_CATCH_FISH"", ""params"": " + reply + " },");
            // The second tap comes 1 s after the first, inside that 2 s gap. The closing 4 s wait
            // leaves time for the late reply and the held catch.
            var output = new GameRun { Prefs = GameRun.SamplePrefs, ScriptText = script }.Run("wait 5", "click Central/PKButton", "wait ListBone/501",
                "tap 900 500", "wait 1", "tap 900 500", "wait 4");

            // Both catch requests name fish 501, and a count of 2 shows that the catch made during
            // the gap was sent as well.
            Assert.Equal(2, GameRun.Count(output, @"[server] socket PK_USER_CATCH_FISH {""ListGun"":[{""GunID"":1,""ListFish"":[{""ListFishID"":[501]"));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AnItemFishOfAKindWithNoWikiEntryShowsItsItemAndOneIsCaught()
        {
            // The text edits turn fish 502 into a kind-5 item fish with shop 1 and item group 1,
            // and fish 501 into a plain kind-5 fish. They only take effect if battle.json has
            // exactly this spacing.
            var output = new GameRun { Prefs = GameRun.SamplePrefs, ScriptText = File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/scripts/battle.json"))
                .Replace(@"""FishID"": 502, ""FishKind"": 2,", @"""FishID"": 502, ""FishKind"": 5, ""shop_id"": 1, ""itemGroupType"": 1,").Replace(@"""FishID"": 501, ""FishKind"": 1,", @"""FishID"": 501, ""FishKind"": 5,") }
                .Run("wait 4", "click Central/BattleButton", "wait 502/ItemBubble(Clone)", "dump", "tap 900 500", "wait 2.5", "dump");

            Assert.Contains("502\n              ItemBubble(Clone)\n                img [image card_1]", GameRun.Dump(output, 1));
            Assert.DoesNotContain("501", GameRun.Dump(output, 2));
            // The one catch leaves the same 125.019 as the kind-1 catch in the tap test.
            Assert.Contains("Desk0\n        GoldText \"125.019\"", GameRun.Dump(output, 2));
            Assert.DoesNotContain("Exception", output);
        }

        #endregion

        #region Rules

        // The battle view asset (no messages run) logged in at a station with that gold.
        static BCBattleController Battle(int station, long gold)
        {
            // The shared BCCache data config is loaded from the server data folder before the view
            // is built.
            BCCache.Api.DataConfig = new DataConfig(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/data_config.json")).JsonToDictionary());
            var views = JObject.Parse(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/bundles/views")));
            // Builds the Battle asset from the views bundle and takes its controller. Its
            // BattleView is then taken from the same object and attached by hand.
            var battle = PrefabData.Build("Battle", views["assets"]["Battle"], null, true).GetComponent<BCBattleController>();
            battle.BattleView = battle.GetComponent<BCBattleView>();
            battle.FishManager = new Dictionary<int, BCFish>();
            foreach (var name in new[] { "_stationViewManager", "_stationAngleViewManger" })
            {
                // Each named private field gets a new object of its own declared type through a
                // parameterless constructor, so that type must have one or CreateInstance throws.
                typeof(BCBattleController).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(battle, Activator.CreateInstance(typeof(BCBattleController).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).FieldType));
            }
            // _bulletManager starts as an empty list, so the only bullets are the ones the tests
            // fire.
            typeof(BCBattleController).GetField("_bulletManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(battle, new List<BCBullet>());
            // The controller becomes the static Api and the state becomes BATTLE before the battle
            // data is set up and the login is applied. Reset undoes both.
            BCBattleController.Api = battle;
            BCConfig.Api.GameState = GAME_STATE.BATTLE;
            BCConfig.Api.GameBattleData.SetUpBattleData();
            // The login gives user 7 the station and gold passed in, gun 1 and the nick Me, which
            // the tests then look for on the desks.
            battle.LoginBattle(new Dictionary<string, object> { ["UserID"] = 7, ["StationID"] = station, ["Gold"] = gold, ["active_gun"] = 1, ["Nickname"] = "Me" });
            return battle;
        }

        /// <summary>
        /// Undoes the two static settings made by Battle: the controller Api and the BATTLE state.
        /// </summary>
        static void Reset()
        {
            BCBattleController.Api = null;
            BCConfig.Api.GameState = GAME_STATE.LOBBY;
        }

        [Fact]
        public void TopSeatsSwapWithTheOppositeSeatAndMirrorAngles()
        {
            try
            {
                // Station 2 is a top seat. The view flips, the player is stored at station 0 and
                // shown at desk 0.
                var top = Battle(2, 100);
                Assert.True(top.HasFlipView());
                Assert.Equal(0, top.MySelfInfo.StationId);
                Assert.Equal("Me", top.BattleView.UserInDeskList[0].NickText.text);
                // Worked: each seat s maps to (s + 2) mod 4, so 0 goes to 2 and 2 goes to 0. The
                // angle factor is 1 for seats 0 and 1 and -1 for seats 2 and 3.
                Assert.Equal(new[] { 2, 3, 0, 1 }, new[] { 0, 1, 2, 3 }.Select(top.GetStationView));
                Assert.Equal(new[] { 1f, 1f, -1f, -1f }, new[] { 0, 1, 2, 3 }.Select(top.GetAngleView));

                // Bottom station 1 keeps every seat in place and shows the player at desk 1.
                var bottom = Battle(1, 100);
                Assert.False(bottom.HasFlipView());
                Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { 0, 1, 2, 3 }.Select(bottom.GetStationView));
                Assert.Equal("Me", bottom.BattleView.UserInDeskList[1].NickText.text);
            }
            finally
            {
                Reset();
            }
        }

        [Fact]
        public void AShotNeedsTheGoldOfItsBulletsAndItsBulletsHoldTheirSlotsUntilTheyHit()
        {
            try
            {
                var battle = Battle(0, 0);
                // The pool is primed with one bul_1 bullet built as a bare BCBullet.
                BCObjectPool.Api.InitBullet(PrefabData.Build("bul_1", new JArray("Studio.BC.BCBullet"), null, true), 1);
                var short_ = 0;
                var sent = new List<float>();
                // These two callbacks take the place of the battle data's handlers. One counts
                // money shortfalls, and the other records the angles a shot sends.
                BCConfig.Api.GameBattleData.NotEnoughMoneyAction = (gun, isUseAmmo, buyMore) => short_++;
                BCConfig.Api.GameBattleData.SendUserFire = (angles, multiple, gunId, lockedFishId, ids) => sent.AddRange(angles);

                // With 0 gold the shot is refused: the shortfall fires once, nothing is sent and
                // no bullet is placed.
                battle.UserFire(new List<float> { 45 }, 0);
                Assert.Equal(1, short_);
                Assert.Equal(0, battle.BattleView.MyselfBulletContent.childCount);

                // One gold is enough for the same shot. It sends its single angle, 45, and puts
                // one bullet under the own bullet content.
                battle.MySelfInfo.Gold = 1;
                battle.UserFire(new List<float> { 45 }, 0);
                Assert.Equal(new[] { 45f }, sent);
                Assert.Equal(1, battle.BattleView.MyselfBulletContent.childCount);
                var bullet = battle.BattleView.MyselfBulletContent.GetChild(0).gameObject;

                // Destroying the bullet hands it back to the pool. It leaves the content, is
                // deactivated and is reparented under the pool's transform.
                bullet.GetComponent<BCBullet>().Destroy();
                Assert.Equal(0, battle.BattleView.MyselfBulletContent.childCount);
                Assert.False(bullet.activeSelf);
                Assert.Same(BCObjectPool.Api.transform, bullet.transform.parent);
            }
            finally
            {
                Reset();
            }
        }

        [Fact]
        public void APathSetUpAgainHasItsFunEventsOnce()
        {
            BCCache.Api.DataConfig = new DataConfig(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/data_config.json")).JsonToDictionary());
            var effects = JObject.Parse(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/bundles/effects")));
            var path = PrefabData.Build("1", effects["assets"]["1"], null, true).GetComponent<BCFishPath>();
            // The bones are cleared so the path carries no fish and only its animation events
            // matter.
            path.ListBone.Clear();
            var data = new FishPathChild { FunList = new List<FrameInfo> { new FrameInfo { AnimName = "fun", Start = 5 } } };

            // As a pooled path is set up for each fish it carries.
            path.InitFish("1", new FishInfo { FishKind = 1 }, data, false);
            // Setting up the path a second time with the same data must not add the fun event
            // again, so the clip keeps exactly one event.
            path.InitFish("1", new FishInfo { FishKind = 1 }, data, false);
            Assert.Single(path.GetComponent<Animation>()[BCFishPath.ANIMATION_NAME].clip.events);
            UnityEngine.Object.Destroy(path.gameObject);
        }

        [Fact]
        public void CatchesQueueGroupedByGun()
        {
            try
            {
                var battle = Battle(0, 100);
                // The batch starts from an empty list, so only the three catches below are
                // grouped.
                battle.ListCatchedFishBaseOnGunID = new List<Dictionary<string, object>>();
                // The assertions show the second argument becomes BulletMultiple and the third the
                // GunID. The guns here are 1, 2 and then 1 again.
                battle.AddCatchFish(new List<int> { 1 }, 1, 1, 1);
                battle.AddCatchFish(new List<int> { 2, 3 }, 10, 2, 2);
                battle.AddCatchFish(new List<int> { 4 }, 1, 1, 3);

                // Gun groups keep first-seen order, 1 then 2. The later catch on gun 1 joins its
                // existing group rather than opening a third.
                Assert.Equal(new[] { 1, 2 }, battle.ListCatchedFishBaseOnGunID.Select(x => x.Get<int>("GunID")));
                var gun1 = battle.ListCatchedFishBaseOnGunID[0].Get<List<object>>("ListFish").Cast<Dictionary<string, object>>().ToList();
                // Within gun 1 the entries keep call order: fish 1, then fish 4.
                Assert.Equal(new[] { 1, 4 }, gun1.Select(x => x.Get<List<int>>("ListFishID")[0]));
                Assert.Equal(10, battle.ListCatchedFishBaseOnGunID[1].Get<List<object>>("ListFish").Cast<Dictionary<string, object>>().Single().Get<int>("BulletMultiple"));
            }
            finally
            {
                Reset();
            }
        }

        [Fact]
        public void AGunWithNoCatchOrASpecialFishLeavesTheRestOfItsBatchToDie()
        {
            try
            {
                var battle = Battle(0, 100);
                // Fish 1 is a bare BCFish marked as carrying an item. Fish 2 to 4 are kind-1 fish
                // copied from a built fish object.
                var item = battle.FishManager[1] = new GameObject("item").AddComponent<BCFish>();
                (item.FishId, item.HasItem) = (1, true);
                foreach (var id in new[] { 2, 3, 4 })
                {
                    var fish = battle.FishManager[id] = UnityEngine.Object.Instantiate(PrefabData.Build("fish", new JArray("Studio.BC.BCFish"), null, true)).GetComponent<BCFish>();
                    (fish.FishId, fish.FishKind) = (id, 1);
                }

                // Gun 2 comes first and catches nothing, yet gun 1's fish 2 is still removed. So
                // an empty gun entry does not stop the rest of the reply.
                battle.CatchFishResponse(@"{""StationID"":0,""Level"":13,""ListGun"":[{""GunID"":2,""catched_fish"":[]},{""GunID"":1,""catched_fish"":[{""FishID"":1},{""FishID"":2}]}]}".JsonToDictionary());
                battle.CatchSpecialFishResponse(@"{""StationID"":0,""catched_fish"":[{""FishID"":1},{""FishID"":3}]}".JsonToDictionary());
                battle.SkillCatchFishResponse(@"{""StationID"":0,""catched_fish"":[{""FishID"":1},{""FishID"":4}]}".JsonToDictionary());

                // Fish 1 is named in all three replies yet stays, while 2, 3 and 4 go, leaving
                // only key 1.
                Assert.Equal(new[] { 1 }, battle.FishManager.Keys);
                // The Level of 13 in the catch reply is written to desk 0's level text.
                Assert.Equal("13", battle.BattleView.UserInDeskList[0].LevelText.text);
            }
            finally
            {
                Reset();
            }
        }

        #endregion
    }
}
