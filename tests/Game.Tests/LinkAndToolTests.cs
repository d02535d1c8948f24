using Xunit;

namespace Game.Tests
{
    // Dynamic and app links (sent once each), and the scene tools: the scroller demo and the panel switch.
    public class LinkAndToolTests
    {
        [Fact]
        public void DynamicLinkAndAppLinkAreEachSentOnce()
        {
            var run = new GameRun { Prefs = GameRun.SamplePrefs, SettingsFile = "stubs/Player/links.json", Script = "stubs/Server/scripts/links.json" };
            var output = run.Run("wait 5", "link https://link.example/invite?from=42", "wait 2");

            Assert.Equal(1, GameRun.Count(output, @"[server] web UPDATE_REFLINK {""gameOS"":""android"",""gameVersion"":""999"",""language"":""EN"",""emulator"":0,""url"":""https://link.example/invite?from=42"",""deviceId"":"));
            Assert.Equal(1, GameRun.Count(output, @"[server] web UPDATE_DEEPLINK {""gameOS"":""android"",""gameVersion"":""999"",""language"":""EN"",""emulator"":0,""url"":""https://app.example/open?ref=captain"""));
        }

        [Fact]
        public void ScrollerDemoJumpsToTheTypedCellAndTheToggleSwapsThePanels()
        {
            var input = Path.GetTempFileName();
            File.WriteAllLines(input, new[] { "wait 1", "dump", "type ifJumpIndex 500", "click JumpButton", "click SwitchPanels", "wait 0.5", "dump" });
            var output = new StringWriter();
            Player.Host.Run(new[] { Path.Combine(GameRun.Root, "stubs/Player/demo.json"), input }, TextWriter.Synchronized(output));
            File.Delete(input);

            var first = output.ToString().Split("> dump")[1];
            var last = GameRun.LastDump(output.ToString());
            Assert.Contains("Scroller [scrolled 0,0]", first);
            Assert.Contains("txtName \"Cell0\"", first);
            Assert.Contains("txtName \"Cell999\"", first);
            Assert.Contains("SwitchPanels [toggle off]\n  Menu\n  Panel\n", first);
            // Cell 500 (a 250-high one after 50 such and 450 of 100) centred in the 600-high view: 57500 + 125 - 300.
            Assert.Contains("Scroller [scrolled 0,57325]", last);
            Assert.Contains("SwitchPanels [toggle on]\n  Menu\n", last);
            Assert.DoesNotContain("  Panel\n", last);
        }
    }
}
