/*
 * Drives whole game runs and checks the printed log for three kinds of evidence: logged analytics
 * events, server requests echoed by the server script, and the widget tree printed by each "dump".
 * Each test pairs a settings file with a server script, seeds the saved login, and feeds input
 * commands: waits, clicks, picks, taps, links and dumps. It then cuts the log at the "> dump"
 * markers to check what was on screen at each point. The scroller test calls Player.Host.Run
 * directly with the demo settings instead of going through GameRun.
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
    // Tracking, dynamic and app links (sent once each), and the tools: the scroller demo, the panel switch, fish
    // testing beside a battle, and the demo battle.
    public class LinkAndToolTests
    {
        [Fact]
        public void TrackedPopupTabAndCloseButtonAreLogged()
        {
            // The saved prefs log in without any input, and the popups script supplies the friend
            // list and chat used by the clicks below.
            var run = new GameRun { Prefs = GameRun.SamplePrefs, Script = "stubs/Server/scripts/popups.json" };
            var output = run.Run("wait 4", "click Central/FriendButton", "wait FriendView", "wait 2", "click prefabItem(Clone)/Chat", "wait 1", "click ChatTabs/ChatTab_Marlin",
                "click FriendView/CloseButton", "wait 1");

            // Exactly once, although the view stays open across several waits and clicks.
            Assert.Equal(1, GameRun.Count(output, "[Firebase] LogEvent(user_login, user_view, FriendView)"));
            Assert.Contains("[Firebase] LogEvent(user_login, user_function, FriendView_ChatTab)", output);
            Assert.Contains("[Firebase] LogEvent(user_login, user_function, FriendView_CloseButton)", output);
            // The view's time-on-screen event is logged once, with a value from 2 to 4 so that the
            // waits between opening and closing fit.
            Assert.Single(Regex.Matches(output, @"\[Firebase\] LogEvent\(user_view, FriendView, [2-4]\)"));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void DynamicLinkAndAppLinkAreEachSentOnce()
        {
            // The links settings file and script go together; the typed link below arrives while
            // the session is already in Central.
            var run = new GameRun { Prefs = GameRun.SamplePrefs, SettingsFile = "stubs/Player/links.json", Script = "stubs/Server/scripts/links.json" };
            var output = run.Run("wait Central", "wait 1", "link https://link.example/invite?from=42", "wait 2");

            // The expected text stops at the deviceId key, so any device id matches, while Count
            // still demands a single request.
            Assert.Equal(1, GameRun.Count(output, @"[server] web UPDATE_REFLINK {""gameOS"":""android"",""gameVersion"":""999"",""language"":""EN"",""emulator"":0,""url"":""https://link.example/invite?from=42"",""deviceId"":"));
            // Also sent exactly once, and with a URL that differs from the typed link.
            Assert.Equal(1, GameRun.Count(output, @"[server] web UPDATE_DEEPLINK {""gameOS"":""android"",""gameVersion"":""999"",""language"":""EN"",""emulator"":0,""url"":""https://app.example/open?ref=captain"""));
        }

        [Fact]
        public void ScrollerDemoJumpsToTheTypedCellAndTheToggleSwapsThePanels()
        {
            // The demo needs no server data or prefs, so a temporary input file is enough.
            var input = Path.GetTempFileName();
            File.WriteAllLines(input, new[] { "wait 1", "dump", "type ifJumpIndex 500", "click JumpButton", "click SwitchPanels", "wait 0.5", "dump" });
            var output = new StringWriter();
            Player.Host.Run(new[] { Path.Combine(GameRun.Root, "stubs/Player/demo.json"), input }, TextWriter.Synchronized(output));
            File.Delete(input);

            // Index 1 of the split is the text between the first and second "> dump", which is the
            // first dump's output.
            var first = output.ToString().Split("> dump")[1];
            var last = GameRun.LastDump(output.ToString());
            // Before the jump the scroller sits at its origin, and both the first and the last of
            // the thousand cells are listed.
            Assert.Contains("Scroller [scrolled 0,0]", first);
            Assert.Contains("txtName \"Cell0\"", first);
            Assert.Contains("txtName \"Cell999\"", first);
            // Toggle off shows both children, matched with their indent and newlines.
            Assert.Contains("SwitchPanels [toggle off]\n  Menu\n  Panel\n", first);
            // Cell 500 (a 250-high one after 50 such and 450 of 100) centred in the 600-high view: 57500 + 125 - 300.
            Assert.Contains("Scroller [scrolled 0,57325]", last);
            // After the click the toggle is on and Menu is still listed.
            Assert.Contains("SwitchPanels [toggle on]\n  Menu\n", last);
            // The indent and newline make only a line that is exactly Panel count, so SwitchPanels
            // does not match.
            Assert.DoesNotContain("  Panel\n", last);
            // The toggle's click is also logged as a function event.
            Assert.Contains("[Firebase] LogEvent(user_login, user_function, SwitchPanels)", output.ToString());
        }

        [Fact]
        public void FishTestingSpawnsTheChosenFishOnTheChosenPathAndBackShowsCentral()
        {
            // The fishtest settings and script provide the battle room together with the
            // FishTesting panel.
            var run = new GameRun { Prefs = GameRun.SamplePrefs, SettingsFile = "stubs/Player/fishtest.json", Script = "stubs/Server/scripts/fishtest.json" };
            // Each pick takes a zero-based index, so 1 is the second entry.
            var output = run.Run("wait 4", "click Central/BattleButton", "wait SkillGun", "click FishTesting/OpenButton", "wait 0.5", "pick FishDropDown 1",
                "pick FishPathDropDown 1", "click SpawnButton", "wait 1", "dump", "click BackButton", "wait 1", "dump");

            var first = output.Split("> dump")[1];
            // Picking 1 shows the second names, "Fish 2" and "FishPath 2".
            Assert.Contains("    BattleTest\n      FishDropDown [dropdown \"Fish 2\"]\n      FishPathDropDown [dropdown \"FishPath 2\"]", first);
            // The spawn prints the fish and path numbers straight after the click.
            Assert.Contains("> click SpawnButton\n2; 2\n", output);
            // The spawned fish is listed under FishContent by its number, 2, with its bone list.
            Assert.Contains("    Battle\n      FishContent\n        2\n          ListBone\n            0\n", first);
            // Back returns to Central, and the test panel is gone from the last dump.
            Assert.Contains("  Main\n    Central\n", GameRun.LastDump(output));
            Assert.DoesNotContain("BattleTest", GameRun.LastDump(output));
            // ROOM_INFO hides the battle's loading.
            Assert.DoesNotMatch(@"\n\s*Loading\n", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void DemoBattleShowsFishWithoutBattleLoginOrFireAndLeavesToCentral()
        {
            // The demo settings and script start a battle from Central's DemoStart button.
            var run = new GameRun { Prefs = GameRun.SamplePrefs, SettingsFile = "stubs/Player/battle_demo.json", Script = "stubs/Server/scripts/battle_demo.json" };
            var output = run.Run("wait Central", "click DemoStart/DemoButton", "click FishTesting/OpenButton", "wait 0.5", "pick FishDropDown 1", "pick FishPathDropDown 1",
                "click SpawnButton", "wait 1", "dump", "tap 900 500", "wait 0.5", "click SkillGun/SkillButton", "wait 0.5", "dump", "tap 1270 400", "wait 1", "dump", "wait 7", "dump",
                "click ChallengeNotifyView/EnterButton", "wait Challenge_1", "dump");

            // The first dump, taken after the spawn.
            var demo = output.Split("> dump")[1];
            // The same fish as in the fish-testing run, here under the demo's battle scene.
            Assert.Contains("  Battle\n    Battle\n      FishContent\n        2\n          ListBone\n", demo);
            Assert.DoesNotContain("Central", demo);
            Assert.Contains("NickText \"Captain\"", demo);
            // The gun skill's button arms the demo skill (the gun change locked), a tap fires it through SendDemoFireSkill.
            Assert.Contains("ChangeGunButton [button, not interactable]", GameRun.Dump(output, 2));
            Assert.Contains("Skill_2_fire", GameRun.Dump(output, 3));
            // UPDATE_USER_RESOURCE reaches the demo's desk; the skill is over.
            Assert.Contains("GoldText \"126.000\"", GameRun.Dump(output, 4));
            Assert.Contains("ChangeGunButton [button]", GameRun.Dump(output, 4));
            // Only the part of the log before the challenge notice is searched: one socket login,
            // so the demo never logged into a battle server.
            Assert.Equal(1, GameRun.Count(output.Split("> click ChallengeNotifyView")[0], "$login"));
            // Demo fire never sends the normal fire request, and no quick play is ever requested.
            Assert.DoesNotContain("USER_FIRE {", output);
            Assert.DoesNotContain("QUICK_PLAY", output);
            var left = GameRun.LastDump(output);
            Assert.Contains("Main\n    Central", left);
            Assert.DoesNotContain("FishContent", left);
            // An unregistered challenge's Enter opens the challenge list, the notice gone.
            Assert.Contains("ChallengeView\n      CloseButton [button]\n      Content\n        Challenge_1", left);
            // Neither the notice nor a loading screen is left in the last dump.
            Assert.DoesNotMatch(@"ChallengeNotifyView|\n\s*Loading\n", left);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
