/*
 * Plays battle scenarios through GameRun on the stub server's battle script and checks the server
 * log lines and numbered UI dumps. The Rules region instead builds the battle view in this process
 * and calls SkillController and the skill bar directly. Play loads battle.json, lets a test edit
 * its JSON and optionally the data config text, then runs from the lobby's battle button. Enter
 * builds on Play by setting the USER_FIRE_SKILL reply and waiting for fish 501. The rule tests
 * share static model and config state, so they restore the inventory, VIP level or gun kind they
 * change in finally blocks.
 */
using Newtonsoft.Json.Linq;
using Studio;
using Studio.BC;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The battle skills: the skill bar, a gun skill, an effect skill, lock and auto fire, the energy skill,
    // a multiple shot and a quick buy, run with the battle script; then the rules (card need, cooldown, the VIP
    // requirement of a multiple shot).
    public class SkillTests
    {
        // The battle script, its battle zone's USER_FIRE_SKILL reply for that skill (null: the sample's replies), from its first fish on.
        static string Enter(string skillReply, params string[] then) => Play(script =>
        {
            if (skillReply != null)
            {
                // skillReply is raw JSON member text spliced after GunID. For example, "SkillID":
                // 101 yields {"ec": 0, "StationID": 0, "GunID": 1, "SkillID": 101}, replacing the
                // sample's reply for this zone.
                script["zones"]["BanCaBattle"]["replies"]["USER_FIRE_SKILL"] = JObject.Parse(@"{""ec"": 0, ""StationID"": 0, ""GunID"": 1, " + skillReply + "}");
            }
        }, null, new[] { "wait ListBone/501" }.Concat(then).ToArray());

        // The battle script as edit leaves it and the data config as config leaves it (null: the sample's), from the battle button on.
        static string Play(Action<JObject> edit, Func<string, string> config, params string[] then)
        {
            // The port placeholder is replaced by 65001 so the text parses. After editing, every
            // 65001 in the script turns back into the placeholder so GameRun can fill in the real
            // port.
            var script = JObject.Parse(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/scripts/battle.json")).Replace("${SOCKET_PORT}", "65001"));
            edit(script);
            var run = new GameRun { Prefs = GameRun.SamplePrefs, ScriptText = script.ToString().Replace("65001", "${SOCKET_PORT}") };
            if (config != null)
            {
                // config receives the sample data_config.json text, and its result is served in
                // its place, so tests edit the config by string replacement.
                run.ServerFiles["data_config.json"] = config(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/data_config.json")));
            }
            // Waits four seconds for start-up to reach the lobby, enters battle, then runs the
            // test's own commands.
            return run.Run(new[] { "wait 4", "click Central/BattleButton" }.Concat(then).ToArray());
        }

        // Marlin's (station 1) USER_FIRE_SKILL pushes of these skills, after that delay.
        static JArray Marlin(string delay, params int[] skills) => new JArray(skills.Select((id, i) => JObject.Parse(@"{""delay"": " + (i == 0 ? delay : "0") +
            @", ""push"": ""USER_FIRE_SKILL"", ""params"": {""ec"": 0, ""StationID"": 1, ""GunID"": 1, ""Angle"": 100, ""PosX"": 0, ""PosY"": 0, ""SkillID"": " + id + "}}")));

        /// <summary>
        /// Returns where text first occurs after the first occurrence of after, or -1 when text
        /// does not follow it.
        /// </summary>
        static int After(string output, string text, string after) => output.IndexOf(text, output.IndexOf(after));

        #region Jobs

        [Fact]
        public void TheSkillBarShowsTheCardsAndAGunSkillCatchesWhatItsBlastCoversThenNormalFireComesBack()
        {
            // Dump 1 shows the bar, dump 2 the armed gun skill, and dump 3 the state after the
            // blast. The second tap checks that normal fire returns.
            var output = Enter(null, "dump", "click SkillGun/SkillButton", "wait 0.5", "dump", "tap 900 500", "wait 3", "dump", "tap 900 500", "wait 1");

            Assert.Contains("SkillGun\n          SkillButton [button]\n            Icon [image skill_1]\n            QuantityText \"x3\"", GameRun.Dump(output, 1));
            Assert.Contains("GunHint\n          HintText \"Tap where the blast goes\"", GameRun.Dump(output, 2));
            Assert.Contains("GemText \"350\"\n        ChangeGunButton [button, not interactable]", GameRun.Dump(output, 2));
            // The tap at 900 500 aims at 39.0194 degrees. Everything logged before the cast must
            // hold no normal fire, showing the armed skill took the tap instead of a bullet.
            var skill = output.IndexOf(@"[server] socket USER_FIRE_SKILL {""Angle"":39.0194,""PosX"":260.0,""PosY"":140.0,""GunID"":1,""SkillID"":1,");
            Assert.True(skill > 0);
            Assert.DoesNotContain("[server] socket USER_FIRE {", output.Substring(0, skill));
            // The catch of fish 501 with skill 1 must come after the cast, and normal fire must
            // appear only after that catch.
            var caught = After(output, @"[server] socket USE_SKILL_CATCH_FISH {""GunID"":1,""SkillID"":1,""ListFish"":[501],", "USER_FIRE_SKILL");
            Assert.True(caught > skill);
            Assert.True(After(output, "[server] socket USER_FIRE {", "USE_SKILL_CATCH_FISH") > caught);
            Assert.Contains("Desk0\n        GoldText \"125.040\"", GameRun.Dump(output, 3));
            // The armed skill gave the gun change back; the lobby's UPDATE_INVENTORY after the cast: 2 cards left.
            Assert.Contains("GemText \"350\"\n        ChangeGunButton [button]", GameRun.Dump(output, 3));
            Assert.Contains("Icon [image skill_1]\n            QuantityText \"x2\"", GameRun.Dump(output, 3));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AnEffectSkillCoolsTheOtherEffectsDownAndGoesWithTheCatches()
        {
            // The reply makes the cast skill 101. SkillSlow shows x1 with cooldown 10. Another
            // effect with x0 also shows 10, while one at x1 shows no cooldown.
            var output = Enter(@"""SkillID"": 101", "click SkillEffects/SkillButton", "click SkillSlow/SkillButton", "wait 0.5", "dump", "tap 900 500", "wait 2.5");
            var dump = GameRun.Dump(output, 1);

            Assert.Contains(@"[server] socket USER_FIRE_SKILL {""Angle"":0.0,""PosX"":0.0,""PosY"":0.0,""GunID"":1,""SkillID"":101,", output);
            Assert.Contains("SkillSlow\n                SkillButton [button]\n                  Icon [image skill_101]\n                  QuantityText \"x1\"\n                  SkillText \"\"\n                  CooldownText \"10\"", dump);
            Assert.Contains("QuantityText \"x0\"\n                  SkillText \"\"\n                  CooldownText \"10\"", dump);
            Assert.Contains("QuantityText \"x1\"\n                  SkillText \"\"\n                  CooldownText \"\"", dump);
            // The catch that follows the cast lists effect 101 in skill_effect_list.
            Assert.Contains(@"""ListFishID"":[501],""BulletMultiple"":1,""skill_effect_list"":[101]", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TheLockSkillKeepsFiringAtTheTappedFishUntilItIsGone()
        {
            // The tap at 400 450 locks fish 502. The seven-second wait outlasts that fish, and the
            // tap at 1200 100 comes after it is gone.
            var output = Enter(@"""Angle"": 0, ""PosX"": 0, ""PosY"": 0, ""SkillID"": 104", "click SkillEffects/SkillButton", "click SkillLock/SkillButton", "wait 0.5", "dump",
                "tap 400 450", "wait 1.5", "dump", "wait 7", "dump", "tap 1200 100", "wait 1");

            Assert.Contains(@"[server] socket USER_FIRE_SKILL {""Angle"":0.0,""PosX"":0.0,""PosY"":0.0,""GunID"":1,""SkillID"":104,", output);
            Assert.Contains("GunHint\n          HintText \"Tap a fish to lock it\"", GameRun.Dump(output, 1));
            // At least three fire messages name fish 502 while it is locked.
            Assert.True(GameRun.Count(output, @"""LockedFishID"":502,") >= 3);
            Assert.Contains("LockFish\n        CircleGo\n", GameRun.Dump(output, 2));
            // The last dump's text is split at the later tap. Before it, no normal fire may
            // appear. After it, exactly one fire message carries LockedFishID 0.
            var afterClear = GameRun.Dump(output, 3).Split("> tap 1200 100");
            Assert.DoesNotContain("[server] socket USER_FIRE {", afterClear[0]);
            Assert.Equal(1, GameRun.Count(afterClear[1], @"""LockedFishID"":0,"));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void FullEnergyShowsTheEnergySkillWhoseBeamCatchesTheFishOnIt()
        {
            // The first tap's catch fills the energy to 100%. The energy skill's beam then catches
            // fish 502, after which energy drops to 0% and the button disappears.
            var output = Enter(@"""Angle"": 79.2157, ""PosX"": -240, ""PosY"": 90, ""SkillID"": 1001", "tap 900 500", "wait 2.5", "dump", "click EnergySkillButton", "wait 0.5",
                "tap 400 450", "wait 2.5", "dump");

            Assert.Contains("EnergyText \"100%\"", GameRun.Dump(output, 1));
            Assert.Contains("EnergySkillButton [button]", GameRun.Dump(output, 1));
            Assert.Contains(@"[server] socket USER_FIRE_SKILL {""Angle"":79.2157,""PosX"":-240.0,""PosY"":90.0,""GunID"":1,""SkillID"":1001,", output);
            Assert.Contains(@"[server] socket USE_SKILL_CATCH_FISH {""GunID"":1,""SkillID"":1001,""ListFish"":[502],", output);
            Assert.Contains("EnergyText \"0%\"", GameRun.Dump(output, 2));
            Assert.DoesNotContain("EnergySkillButton", GameRun.Dump(output, 2));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ATwoShotFiresTwoBulletsFannedAroundTheAim()
        {
            var output = Enter(null, "click MultiShot/SkillButton", "click MultiShotX2/SkillButton", "wait 0.5", "dump", "tap 900 500", "wait 1");

            Assert.Contains("GunHint\n          HintText \"Firing x2\"", GameRun.Dump(output, 1));
            // The tap at 900 500 aims at 39.0194 degrees, so the two bullets go 10 degrees either
            // side: 29.019402 and 49.0194, in one USER_FIRE.
            Assert.Contains(@"[server] socket USER_FIRE {""GunID"":1,""BulletMultiple"":1,""Angle"":[29.019402,49.0194],", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TooFewCardsOfferAQuickBuyWhoseCardsShowOnTheButton()
        {
            // Speed has one card, too few to cast, so BuyItemView opens. btnAdd raises the
            // quantity to 2 before OK sends BUY_SHOP_ITEM, and no cast is ever sent.
            var output = Enter(null, "click SkillEffects/SkillButton", "click SkillSpeed/SkillButton", "wait 1", "dump", "click BuyItemView/btnAdd", "click BuyItemView/btnOK", "wait 1.5", "dump");

            Assert.Contains("BuyItemView\n      txtTitle \"BUY ITEM\"\n      imgItem [image skill_103]\n      txtItemName \"Speed\"\n      sliderQuantity\n      txtCurrentQuantity \"1\"", GameRun.Dump(output, 1));
            Assert.DoesNotContain("USER_FIRE_SKILL", output);
            Assert.Contains(@"[server] socket BUY_SHOP_ITEM {""shop_id"":3,""quantity"":2,", output);
            Assert.DoesNotContain("BuyItemView", GameRun.Dump(output, 2));
            Assert.Contains("SkillSpeed\n                SkillButton [button]\n                  Icon [image skill_103]\n                  QuantityText \"x2\"", GameRun.Dump(output, 2));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AnotherPlayersSlowBeamAndScreenWideSkillLeaveOurArmedSkillEnergyAndCatchesAlone()
        {
            // Marlin casts a second after our catch, which fills our energy, while our gun skill is armed.
            var output = Play(script => script["zones"]["BanCaBattle"]["after"]["USER_CATCH_FISH"] = Marlin("1", 101, 1001, 6),
                config => config.Replace(@"{""id"": 1001,", @"{""id"": 6, ""shop_id"": 6, ""itemGroupType"": 2, ""asset"": ""skill_6"", ""max_catch_fish"": 5, ""number_item_require"": 1}, {""id"": 1001,"),
                "wait ListBone/501", "tap 900 500", "wait EnergySkillButton", "click SkillGun/SkillButton", "wait 4", "dump");

            // The gun change stays not interactable because our armed skill survives the other
            // station's casts. Our energy button remains, and we send no USE_SKILL_CATCH_FISH.
            Assert.Contains("GemText \"350\"\n        ChangeGunButton [button, not interactable]", GameRun.Dump(output, 1));
            Assert.Contains("EnergySkillButton [button]", GameRun.Dump(output, 1));
            Assert.DoesNotContain("[server] socket USE_SKILL_CATCH_FISH", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AParadePathPooledUnderAFreezeCarriesTheNextParadeToItsEnd()
        {
            // Marlin freezes the sea, catches the parade on path 50, and a parade near its path's end (2.5 s left) reuses the path.
            var output = Play(script =>
            {
                // The first two QUICK_PLAY pushes are kept and the rest replaced. A parade of 601
                // and 602 spawns on path 50, station 1 casts 102 and catches both, and two seconds
                // later 611 spawns on the same path.
                var pushes = (JArray)script["zones"]["BanCaBattle"]["after"]["QUICK_PLAY"];
                while (pushes.Count > 2) pushes.RemoveAt(2);
                pushes.Add(JObject.Parse(@"{""delay"": 0.5, ""push"": ""SPAWN_PARADE_FISH"", ""params"": {""time_server"": ""$now"", ""PathKind"": 50, ""BirthTime"": 3, ""ListFish"": [{""FishID"": 601, ""FishKind"": 1}, {""FishID"": 602, ""FishKind"": 1}]}}"));
                pushes.Add(Marlin("0.5", 102)[0]);
                pushes.Add(JObject.Parse(@"{""delay"": 0.5, ""push"": ""USER_CATCH_FISH"", ""params"": {""StationID"": 1, ""ListGun"": [{""GunID"": 1, ""catched_fish"": [{""FishID"": 601}, {""FishID"": 602}]}]}}"));
                pushes.Add(JObject.Parse(@"{""delay"": 2, ""push"": ""SPAWN_PARADE_FISH"", ""params"": {""time_server"": ""$now"", ""PathKind"": 50, ""BirthTime"": 18, ""ListFish"": [{""FishID"": 611, ""FishKind"": 2}]}}"));
            }, null, "wait ListBone/0/611", "dump", "wait 4", "dump");

            // Fish 611 shows under path 50's bones in dump 1 and is gone four seconds later.
            Assert.Contains("50\n          ListBone\n            0\n              611", GameRun.Dump(output, 1));
            Assert.DoesNotContain("611", GameRun.Dump(output, 2));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AQuickBuyOfGunSkillCardsWithNoneLeftAnsweredBeforeItsInventoryShowsTheCards()
        {
            // No lock cards (the gun's skill) in the lobby's inventory; BUY_SHOP_ITEM's UPDATE_INVENTORY comes half a second after its reply.
            var output = Play(script =>
            {
                var inventory = (JArray)script["socket"]["after_join"][0]["params"]["inventory"];
                // Removes the lobby inventory's lock cards, so clicking the gun skill opens the
                // quick buy.
                inventory.Remove(inventory.First(x => (int)x["shop_id"] == 1 && (int)x["itemGroupType"] == 2));
                var pushes = (JArray)script["socket"]["after"]["BUY_SHOP_ITEM"];
                // The first push gets a 0.5 s delay and moves to the end: Add copies a token that
                // already has a parent, and RemoveAt drops the original. The push now first gets
                // shop_id 1.
                pushes[0]["delay"] = 0.5;
                pushes.Add(pushes[0]);
                pushes.RemoveAt(0);
                pushes[0]["params"]["shop_id"] = 1;
            }, config => config.Replace(@"{""id"": 3, ""shop_id"": 103,", @"{""id"": 4, ""shop_id"": 1, ""itemGroupType"": 2, ""loc_id"": ""skill_lock"", ""asset"": ""skill_1"", ""color"": 1, ""is_hidden"": 0}, {""id"": 3, ""shop_id"": 103,"),
                "wait ListBone/501", "click SkillGun/SkillButton", "click BuyItemView/btnOK", "wait 1.5", "dump");

            Assert.Contains(@"[server] socket BUY_SHOP_ITEM {""shop_id"":4,", output);
            Assert.Contains("Icon [image skill_1]\n            QuantityText \"x3\"", GameRun.Dump(output, 1));
            Assert.DoesNotContain("Exception", output);
        }

        #endregion

        #region Rules

        // The battle view asset (no messages run) set up for the skills, with the sample data config and these cards.
        static BCBattleView Battle(params (int shopId, int quantity)[] cards)
        {
            // Loads the sample data config and builds the Battle view from the views bundle, then
            // sets the skill controller up for it with every skill cleared.
            BCCache.Api.DataConfig = new DataConfig(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/data_config.json")).JsonToDictionary());
            var views = JObject.Parse(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/bundles/views")));
            var view = PrefabData.Build("Battle", views["assets"]["Battle"], null, true).GetComponent<BCBattleView>();
            SkillController.Api.SetUp(0, view);
            SkillController.Api.ClearAll();
            // Each (shopId, quantity) pair becomes an item with itemGroupType 2 and
            // number_item_require 1.
            BCModel.Api.Player.Inventory.UpdateInventory(new Dictionary<string, object>
            {
                ["inventory"] = cards.Select(x => (object)new Dictionary<string, object> { ["shop_id"] = x.shopId, ["itemGroupType"] = 2, ["quantity"] = x.quantity, ["number_item_require"] = 1 }).ToList()
            });
            return view;
        }

        [Fact]
        public void ACastNeedsTheCardsItsSkillRequires()
        {
            try
            {
                Battle((1, 1), (101, 3));
                // One card of skill 1 leaves 2 of 3 needed. Three cards of 101 cover all 3. With
                // no 102 cards, all 3 are still needed.
                Assert.Equal(2, SkillController.Api.CheckSkillCardNeed(1, 3));
                Assert.Equal(0, SkillController.Api.CheckSkillCardNeed(101, 3));
                Assert.Equal(3, SkillController.Api.CheckSkillCardNeed(102, 3));
            }
            finally
            {
                BCModel.Api.Player.Inventory = new PlayerInventory();
            }
        }

        [Fact]
        public void ACoolingEffectSkillCannotBeUsedAndItsCooldownEndsOnce()
        {
            try
            {
                var view = Battle((101, 1));
                var button = PrefabData.Build("SkillButton", new JArray("Studio.BC.BCItemSkillController"), null, true).GetComponent<BCItemSkillController>();
                // Registering the button under effect skills lets the controller see its cooldown
                // when 101 is activated.
                view.SkillGroupsView.ItemSkillGroups[EnumIngameSkillType.EFFECT_SKILL] = new Dictionary<int, BCItemSkillController> { [101] = button };
                var ended = 0;

                button.Cooldown(10f, () => ended++);
                // Right after Cooldown(10), the remaining time reads just under 10, and the text
                // shows whole seconds.
                Assert.InRange(button.CheckSkillCoolDown(), 9.99f, 10f);
                Assert.Equal("10", button.CooldownText.text);
                SkillController.Api.ActiveEffectSkill(101);
                // While 101 is cooling, activating it leaves SkillId at 0.
                Assert.Equal(0, SkillController.Api.SkillId);
    
                // A zero cooldown ends at once with an empty text. ended is 1, so only one of the
                // two callbacks has run.
                button.Cooldown(0f, () => ended++);
                Assert.Equal(0f, button.CheckSkillCoolDown());
                Assert.Equal("", button.CooldownText.text);
                Assert.Equal(1, ended);
            }
            finally
            {
                BCModel.Api.Player.Inventory = new PlayerInventory();
            }
        }

        [Fact]
        public void AllSkillsCoolDownEveryRegisteredButtonForItsTypesTime()
        {
            var bar = Battle().SkillGroupsView;
            BCItemSkillController Button() => PrefabData.Build("SkillButton", new JArray("Studio.BC.BCItemSkillController"), null, true).GetComponent<BCItemSkillController>();
            var gun = Button();
            var slow = Button();
            bar.ItemSkillGroups[EnumIngameSkillType.GUN_SKILL] = new Dictionary<int, BCItemSkillController> { [1] = gun };
            bar.ItemSkillGroups[EnumIngameSkillType.EFFECT_SKILL] = new Dictionary<int, BCItemSkillController> { [101] = slow };

            // Gun buttons end up with 5 and effect buttons with 8, so each skill type takes its
            // own entry of the list.
            bar.SetCoolDownAllSkill(new List<float> { 0f, 5f, 8f });

            Assert.InRange(gun.CheckSkillCoolDown(), 4.99f, 5f);
            Assert.InRange(slow.CheckSkillCoolDown(), 7.99f, 8f);
        }

        [Fact]
        public void AMultipleShotNeedsItsVipLevelAndTheSameChoiceAgainGoesBackToOne()
        {
            var vip = BCModel.Api.Player.InfoBase.VIPLevel;
            try
            {
                Battle();
                BCConfig.Api.MyselfGunKindInfo = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(1);
                BCConfig.Api.CurrentMultipleShot = 1;
                // VIP 0 blocks the x2 choice. The assertions below show the failed attempt still
                // clears IsReadyChangeMultiShot: with VIP 1, nothing changes until the flag is set
                // again.
                BCModel.Api.Player.InfoBase.VIPLevel = 0;
                SkillController.Api.IsReadyChangeMultiShot = true;
                SkillController.Api.ActiveGunMultiple(2);
                Assert.Equal(1, BCConfig.Api.CurrentMultipleShot);

                BCModel.Api.Player.InfoBase.VIPLevel = 1;
                SkillController.Api.ActiveGunMultiple(2);
                Assert.Equal(1, BCConfig.Api.CurrentMultipleShot);
                SkillController.Api.IsReadyChangeMultiShot = true;
                SkillController.Api.ActiveGunMultiple(2);
                Assert.Equal(2, BCConfig.Api.CurrentMultipleShot);
                SkillController.Api.IsReadyChangeMultiShot = true;
                // Choosing x2 while it is already active returns the shot to 1.
                SkillController.Api.ActiveGunMultiple(2);
                Assert.Equal(1, BCConfig.Api.CurrentMultipleShot);
            }
            finally
            {
                BCModel.Api.Player.InfoBase.VIPLevel = vip;
                BCConfig.Api.MyselfGunKindInfo = null;
            }
        }

        #endregion
    }
}
