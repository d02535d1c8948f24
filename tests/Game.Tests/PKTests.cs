/*
 * Drives the game through GameRun scripts against the PK server scripts and checks the hierarchy
 * dumps it prints, plus one direct check of ServiceConfigData's feature limits on bare Unity
 * components. The flow tests split the output at each "> dump" marker, so slice n holds the nth
 * dump and everything logged after it until the next dump, and "[server]" request lines fall into
 * whichever slice they were logged in. The limit test sets the shared LanguageManager.api,
 * BCConfig.Api and BCModel.Api.Player directly instead of starting a run, so it relies on their
 * state.
 */
using Newtonsoft.Json.Linq;
using Studio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // PK: the Central PK button after PK_EVENT_START, its feature limit, the finding room and the waiting room.
    public class PKTests
    {
        /// <summary>
        /// A run with the sample preferences, so the game starts logged in, answered by the server
        /// script at the given path.
        /// </summary>
        static GameRun LoggedIn(string script) => new GameRun { Prefs = GameRun.SamplePrefs, Script = script };

        [Fact]
        public void FindingRoomThenWaitingRoomFollowingJoinAndLeaveThenCloseLeaves()
        {
            // From the finding room (PK_FIND_ROOM's waitingTime 10): the waiting room 3 s on, then a join and a leave 2 s apart.
            var output = LoggedIn("stubs/Server/scripts/pk.json").Run("wait Central/PKButton", "dump", "click Central/PKButton", "wait PKFindingRoomView", "wait 1", "dump",
                "wait PKWaitingRoomView", "wait 1", "dump", "wait 2", "dump", "wait 2", "dump", "click PKWaitingRoomView/CloseButton", "wait 1", "dump");

            // Slice 0 is everything before the first dump, so dumps[1] is the first dump: the
            // button before it is clicked.
            var dumps = output.Split("> dump");
            Assert.Contains("PKButton [button]\n        Text \"PK\"", dumps[1]);
            // Checked against the whole output so it holds whichever slice the request is logged
            // in; only the start of its JSON is pinned.
            Assert.Contains("[server] socket PK_FIND_ROOM {\"id\":1,", output);
            // Assert.Matches takes a regex, and "[89]" is a character class matching a single 8 or
            // 9, so the countdown may show either after the one-second wait.
            Assert.Matches("PKFindingRoomView\n      CountingText \"Finding a room... [89]\"", dumps[2]);
            Assert.Contains("PlayerCountText \"2/4\"\n      FeeText \"Fee: 1000\"", dumps[3]);
            Assert.Contains("Name \"Captain\"\n            Status \"Ready\"", dumps[3]);
            Assert.Contains("Name \"Marlin\"", dumps[3]);
            Assert.Contains("RankText \"1st\"\n              PriceText \"3.000\"", dumps[3]);
            Assert.Contains("RankText \"2nd\"\n              PriceText \"1.000\"", dumps[3]);
            // The waiting room replaces the finding room rather than opening on top of it.
            Assert.DoesNotContain("PKFindingRoomView", dumps[3]);
            Assert.Contains("PlayerCountText \"3/4\"", dumps[4]);
            Assert.Contains("Name \"Nemo\"", dumps[4]);
            Assert.Contains("PlayerCountText \"2/4\"", dumps[5]);
            Assert.DoesNotContain("Marlin", dumps[5]);
            // PK_LEAVE comes from the close button clicked after the fifth dump, so it lands in
            // this slice; the earlier 3/4 to 2/4 drop is another player's leave pushed by the
            // script.
            Assert.Contains("[server] socket PK_LEAVE {\"id\":1,", dumps[5]);
            Assert.DoesNotContain("PKWaitingRoomView", dumps[6]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ARowThatShowedAReadyPlayerShowsNoReadyLabelForAPlayerNotReady()
        {
            // Marlin (ready) above Captain (not ready): Marlin's leave moves Captain into his row.
            var script = File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/scripts/pk.json")).Replace(
                "{ \"UserID\": 1001, \"Nickname\": \"Captain\", \"status\": 2 }, { \"UserID\": 2002, \"Nickname\": \"Marlin\", \"status\": 1 }",
                "{ \"UserID\": 2002, \"Nickname\": \"Marlin\", \"status\": 2 }, { \"UserID\": 1001, \"Nickname\": \"Captain\", \"status\": 1 }");
            // ScriptText passes the edited JSON itself instead of a script path.
            var output = new GameRun { Prefs = GameRun.SamplePrefs, ScriptText = script }.Run("click Central/PKButton", "wait PKWaitingRoomView", "wait 5", "dump");

            // The trailing newline pins an empty Status, so a row reused after a leave must clear
            // the ready label of the player who was in it before.
            Assert.Contains("Name \"Captain\"\n            Status \"\"\n", GameRun.LastDump(output));
            Assert.DoesNotContain("Marlin", GameRun.LastDump(output));
        }

        [Fact]
        public void PKButtonIsLockedBelowTheLevel()
        {
            // pk_locked.json keeps the player below the unlock level; the first wait lets the
            // lobby and its limits load before the dump.
            var output = LoggedIn("stubs/Server/scripts/pk_locked.json").Run("wait 5", "dump", "click Central/PKButton", "wait 1");

            Assert.Contains("PKButton [button, not interactable]\n        Text \"Unlocks at level 10\"", output);
            // A click on the non-interactable button must send no find-room request.
            Assert.DoesNotContain("PK_FIND_ROOM", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ALockedButtonIsGreyedWithItsLevelOrHiddenUntilLevelAndVipLevelAreReached()
        {
            // The language table is loaded first so the locked label and the key's own text can be
            // localised.
            LanguageManager.api.SetData(Utils.JsonToDictionary(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/resource/language.json"))));
            // PK is "disable" until level 10 and VIP 1; Wheel is "hidden" until level 20 with no
            // VIP condition.
            var limits = new JArray(new JObject { ["function_name"] = "PK", ["hidden_type"] = "disable", ["level_unlock"] = 10, ["vip_level_unlock"] = 1 },
                new JObject { ["function_name"] = "Wheel", ["hidden_type"] = "hidden", ["level_unlock"] = 20 });
            // GameRun.Config wraps the limits in a service config; the parsed result is also
            // installed as BCConfig.Api.ServiceConfigData.
            var config = BCConfig.Api.ServiceConfigData = new ServiceConfigData().Parse(Utils.JsonToDictionary(GameRun.Config(new JObject { ["gioi_han_tinh_nang_data"] = limits })));
            var player = BCModel.Api.Player.InfoBase;
            // Level 12 passes PK's level 10 but VIP 0 misses its VIP 1, and 12 misses Wheel's 20.
            player.Level = 12;
            player.VIPLevel = 0;
            var pk = new GameObject("PK").AddComponent<Button>();
            var label = new GameObject("Text").AddComponent<Text2>();
            label.transform.SetParent(pk.transform, false);
            label.Key = "ID_GUI_PK_BUTTON";
            var wheel = new GameObject("Wheel").AddComponent<Button>();

            // A "disable" limit leaves the button visible but non-interactable, with its label
            // replaced by the unlock level.
            Assert.False(config.ProcessLimitFunction("PK", pk));
            Assert.Equal((false, "Unlocks at level 10"), (pk.interactable, label.text));
            Assert.False(config.ProcessLimitFunction("Wheel", wheel));
            // A "hidden" limit deactivates the button's GameObject instead.
            Assert.False(wheel.gameObject.activeSelf);
            player.VIPLevel = 1;
            // The VIP change is followed by ReloadLimitFunction before the next check expects to
            // see it.
            config.ReloadLimitFunction();
            Assert.True(config.ProcessLimitFunction("PK", pk));
            // Once unlocked, the label goes back to its own key's text.
            Assert.Equal((true, "PK"), (pk.interactable, label.text));
        }
    }
}
