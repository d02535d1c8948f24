using Xunit;

namespace Game.Tests
{
    // The lobby popups opened from Central, run with the sample view data and a server script.
    public class PopupTests
    {
        static GameRun LoggedIn(string script = "stubs/Server/scripts/lobby.json") => new GameRun { Prefs = GameRun.SamplePrefs, Script = script };

        [Fact]
        public void InventoryTabsAndCloseComeFromTheViewData()
        {
            var output = LoggedIn().Run("wait 4", "click Central/InventoryButton", "wait 2", "dump",
                "click InventoryView/Tabs/InventorySkill/TabButton", "wait 0.5", "dump", "click InventoryView/CloseButton", "wait 1", "dump");

            var dumps = output.Split("> dump");
            Assert.Contains("txtQuantity \"x2\"\n            Border [image m_Sprite]\n            Item [image gold_box]", dumps[1]);
            Assert.Contains("Item [image skill_lock]", dumps[1]);
            Assert.Contains("txtSL \"Quantity: 2\"", dumps[1]);
            Assert.DoesNotContain("gold_box", dumps[2]);
            Assert.Contains("txtSL \"Quantity: 5\"", dumps[2]);
            Assert.DoesNotContain("InventoryView", dumps[3]);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
