using System.Collections.Generic;
using System.Linq;
using Studio.BC;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The events (issue 8): the events view and its panels, the daily login, the card puzzle and the daily wheel, run
    // with the events script; then the rules underneath (kept events, tab to panel, daily login days, puzzle cells).
    public class EventsTests
    {
        static GameRun Events() => new GameRun { Prefs = GameRun.SamplePrefs, Script = "stubs/Server/scripts/events.json" };

        static readonly string[] Open = { "wait 4", "click Central/EventButton", "wait 2" };

        static string[] Then(params string[] lines) => Open.Concat(lines).ToArray();

        [Fact]
        public void EventViewShowsATabPerKeptEventAndEachTabItsPanel()
        {
            var output = Events().Run(Then("click DailyWheelView/CloseButton", "dump", "click Tab8/TabButton", "wait 0.5", "dump",
                "click Tab4/TabButton", "wait 1", "click MileStone1000/MileStoneButton", "wait 0.5", "click EventRewardView/ReceiveButton", "wait 1", "dump",
                "click EventView/CloseButton", "wait 0.5", "dump"));

            var dumps = output.Split("> dump");
            // Type 6 has no config block and type 34 is hidden: four tabs, the first one's panel filled.
            Assert.Contains("Container\n        Tab2\n          NotifyGo\n          SelectedGo\n          txtName \"Weekly\"", dumps[1]);
            Assert.Contains("Tab1\n          NotifyGo\n          txtName \"Daily login\"", dumps[1]);
            Assert.Contains("Tab8\n          txtName \"Exchange\"", dumps[1]);
            Assert.Contains("Tab4\n          NotifyGo\n          txtName \"Charge\"", dumps[1]);
            Assert.DoesNotContain("Tab6", output);
            Assert.DoesNotContain("Tab34", output);
            Assert.Contains("txtPoint \"Points: 1.200\"", dumps[1]);
            Assert.DoesNotContain("\n  Loading\n", dumps[1]);
            Assert.DoesNotContain("has command", output);
            Assert.Equal(3, GameRun.Count(output, "socket GET_EVENT_DETAIL"));

            Assert.DoesNotContain("WeeklyEvent", dumps[2]);
            Assert.Contains("CurrencyTxt \"Li xi: 0\"", dumps[2]);
            Assert.Contains("Item [image card_1]", dumps[2]);
            Assert.Contains("txtRequire \"Costs 30\"", dumps[2]);

            Assert.Contains("socket RECEIVE_EVENT_REWARD {\"type\":4,\"event_detail_id\":21,", output);
            Assert.Contains("ReceivedGo\n              MileStoneButton [button, not interactable]", dumps[3]);
            Assert.Contains("btnCharge [button]", dumps[3]);
            Assert.DoesNotContain("EventRewardView", dumps[3]);
            Assert.DoesNotContain("EventView", dumps[4]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void DailyLoginShowsItsDaysAndClaimsAReachableOne()
        {
            var output = Events().Run(Then("click Tab1/TabButton", "wait 1", "dump", "click PrefabItem(Clone)/Gems", "wait 1", "dump"));

            var dumps = output.Split("> dump");
            Assert.Contains("socket GET_EVENT_DETAIL {\"type\":1,", output);
            Assert.DoesNotContain("has command", output);
            // Day 1 received, days 2 and 3 reachable (day_count 3), day 7 not yet.
            Assert.Contains("ItemText \"Day 1\"\n            isReceiptGameObject", dumps[1]);
            Assert.Contains("gift_new\n            Line\n            CompleteLine\n            ItemText \"Day 2\"\n          PrefabItem", dumps[1]);
            Assert.Contains("Item [image ruong_2]", dumps[1]);
            Assert.Contains("ItemText \"Day 7\"\n        ItemRectContent", dumps[1]);
            Assert.Contains("socket RECEIVE_EVENT_REWARD {\"type\":1,\"event_detail_id\":12,", output);
            Assert.Contains("ItemText \"Day 2\"\n            isReceiptGameObject", dumps[2]);
            Assert.DoesNotContain("\n  Loading\n", dumps[2]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void CardPuzzlePushShowsItsCellsAndUseSendsAndLowersTheQuantity()
        {
            var output = Events().Run("wait 4", "dump", "click UseButton", "click ConfirmBox/OkButton", "wait 1", "dump");

            var dumps = output.Split("> dump");
            Assert.Contains("CardPuzzleQuantityTxt \"45\"", dumps[1]);
            Assert.Contains("Name \"Card 5\"\n            Desc \"Needs 10 pieces\"", dumps[1]);
            Assert.Contains("Name \"Gold\"\n            Desc \"Needs 20 pieces\"", dumps[1]);
            Assert.Contains("socket CARD_PUZZLE_USE {\"shop_id\":1,\"item_id\":1,", output);
            Assert.Contains("CardPuzzleQuantityTxt \"35\"", dumps[2]);
            Assert.Contains("Text \"Exchanged.\"", dumps[2]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void DailyWheelOverTheEventsSpinsToTheSlotWonAndCloses()
        {
            var output = Events().Run(Then("dump", "click DailyWheelView/SpinButton", "wait 1", "dump", "click DailyWheelView/CloseButton", "wait 0.5", "dump"));

            var dumps = output.Split("> dump");
            Assert.Contains("PopupNotify\n    DailyWheelView\n      SlotContent\n        Slot1", dumps[1]);
            Assert.Contains("Slot3\n          txtQuantity \"x8k\"", dumps[1]);
            Assert.Contains("socket EVENT_DAILY_WHEEL_SPIN {", output);
            Assert.Contains("default [image m_Sprite]\n          fx_selected\n      SpinButton [button, not interactable]", dumps[2]);
            Assert.Contains("txtResult \"You won Gold!\"", dumps[2]);
            Assert.DoesNotContain("DailyWheelView", dumps[3]);
            Assert.Contains("EventView", dumps[3]);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
