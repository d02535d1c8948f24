/*
 * Exercises the events UI against the events server script, then its building blocks directly.
 * Events, Open and Then give every job test the same start: boot, open the event view from
 * Central, wait two seconds. Job tests split the log on "> dump", so element n is the n-th
 * snapshot and element 0 is what came before the first. Rule tests build EventData, card puzzle
 * data and views from dictionaries made with Dict and MileStone that mimic server replies, then
 * assert on their state.
 */
using System.Collections.Generic;
using System.Linq;
using Studio;
using Studio.BC;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The events: the events view and its panels, the daily login, the card puzzle and the daily wheel, run
    // with the events script; then the rules underneath (kept events, tab to panel, daily login days, puzzle cells).
    public class EventsTests
    {
        /// <summary>
        /// A new GameRun per call, so no two tests share a run.
        /// </summary>
        static GameRun Events() => new GameRun { Prefs = GameRun.SamplePrefs, Script = "stubs/Server/scripts/events.json" };

        static readonly string[] Open = { "wait 4", "click Central/EventButton", "wait 2" };

        /// <summary>
        /// Prepends the common opening to a test's own commands.
        /// </summary>
        static string[] Then(params string[] lines) => Open.Concat(lines).ToArray();

        // Each milestone panel (charge, weekly, first charge, fish point, top boss) claims through the event view.
        static readonly (string Tab, string Panel, int Value, int Id)[] Claims =
            { ("Tab4", "EventLogin", 1000, 21), ("Tab2", "WeeklyEvent", 1000, 21), ("Tab3", "FirstCharge", 1000, 21), ("Tab5", "FishPoint", 1000, 21), ("Tab6", "TopBossDamage", 1, 61) };

        [Fact]
        public void EventViewShowsATabPerKeptEventAndEachTabItsPanel()
        {
            // The daily wheel opens over the events and is closed first. Dump 1 is the opened
            // view, dump 2 the Tab8 panel, dumps 3 to 7 one per claim, and dump 8 follows closing
            // the view.
            var output = Events().Run(Then(new[] { "click DailyWheelView/CloseButton", "dump", "click Tab8/TabButton", "wait 0.5", "dump" }
                .Concat(Claims.SelectMany(x => new[] { $"click {x.Tab}/TabButton", "wait 1", $"click MileStone{x.Value}/MileStoneButton", "wait 0.5", "click EventRewardView/ReceiveButton", "wait 1", "dump" }))
                .Concat(new[] { "click EventView/CloseButton", "wait 0.5", "dump" }).ToArray()));

            var dumps = output.Split("> dump");
            // Type 7 has no config block and type 34 is hidden: seven tabs, the first one's panel filled.
            Assert.Contains("Container\n        Tab2\n          NotifyGo\n          SelectedGo\n          txtName \"Weekly\"", dumps[1]);
            // Only tabs with something to claim carry NotifyGo; Tab8 has none.
            Assert.Contains("Tab1\n          NotifyGo\n          txtName \"Daily login\"", dumps[1]);
            Assert.Contains("Tab8\n          txtName \"Exchange\"", dumps[1]);
            Assert.Contains("Tab4\n          NotifyGo\n          txtName \"Charge\"", dumps[1]);
            Assert.Contains("Tab6\n          NotifyGo\n          txtName \"Top boss\"", dumps[1]);
            Assert.DoesNotContain("Tab7", output);
            Assert.DoesNotContain("Tab34", output);
            Assert.Contains("txtPoint \"Points: 1.200\"", dumps[1]);
            Assert.DoesNotContain("\n  Loading\n", dumps[1]);
            Assert.DoesNotContain("has command", output);
            Assert.Equal(6, GameRun.Count(output, "socket GET_EVENT_DETAIL"));

            Assert.DoesNotContain("WeeklyEvent", dumps[2]);
            Assert.Contains("CurrencyTxt \"Li xi: 0\"", dumps[2]);
            Assert.Contains("Item [image card_1]", dumps[2]);
            Assert.Contains("txtRequire \"Costs 30\"", dumps[2]);

            for (int i = 0; i < Claims.Length; i++)
            {
                // Substring(3) drops "Tab", so ("Tab4", …, 21) expects "type":4 with
                // "event_detail_id":21.
                Assert.Contains($"socket RECEIVE_EVENT_REWARD {{\"type\":{Claims[i].Tab.Substring(3)},\"event_detail_id\":{Claims[i].Id},", output);
                // The panel sits at six spaces, and its deeper lines must reach the clicked
                // milestone with ReceivedGo shown and its button no longer interactable. The
                // reward popup must also be closed.
                Assert.Matches($"\n      {Claims[i].Panel}\n(        .*\n)+            MileStone{Claims[i].Value}\n(              .*\n)+              ReceivedGo\n              MileStoneButton \\[button, not interactable\\]", dumps[3 + i]);
                Assert.DoesNotContain("\n    EventRewardView\n", dumps[3 + i]);
            }
            // Dump 3 belongs to the Tab4 claim, whose panel carries the charge button.
            Assert.Contains("btnCharge [button]", dumps[3]);
            Assert.DoesNotContain("EventView", dumps[8]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void DailyLoginShowsItsDaysAndClaimsAReachableOne()
        {
            // Dump 1 shows the daily login days; clicking an item's Gems claims one, and dump 2
            // shows it received.
            var output = Events().Run(Then("click Tab1/TabButton", "wait 1", "dump", "click PrefabItem(Clone)/Gems", "wait 1", "dump"));

            var dumps = output.Split("> dump");
            Assert.Contains("socket GET_EVENT_DETAIL {\"type\":1,", output);
            Assert.DoesNotContain("has command", output);
            // Day 1 received, days 2 and 3 reachable (day_count 3), day 7 not yet.
            Assert.Contains("ItemText \"Day 1\"\n            isReceiptGameObject", dumps[1]);
            Assert.Contains("gift_new\n            Line\n            CompleteLine\n            ItemText \"Day 2\"\n          PrefabItem", dumps[1]);
            Assert.Contains("Item [image ruong_2]", dumps[1]);
            Assert.Contains("ItemText \"Day 7\"\n        ItemRectContent", dumps[1]);
            // The claim sends detail id 12, the day 2 milestone, which dump 2 then marks received.
            Assert.Contains("socket RECEIVE_EVENT_REWARD {\"type\":1,\"event_detail_id\":12,", output);
            Assert.Contains("ItemText \"Day 2\"\n            isReceiptGameObject", dumps[2]);
            Assert.DoesNotContain("\n  Loading\n", dumps[2]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void CardPuzzlePushShowsItsCellsAndUseSendsAndLowersTheQuantity()
        {
            // The card puzzle view is pushed by the script with no tab click. UseButton sends
            // nothing until the ConfirmBox OK is pressed.
            var output = Events().Run("wait CardPuzzleView", "wait 0.5", "dump", "click UseButton", "click ConfirmBox/OkButton", "wait 1", "dump");

            var dumps = output.Split("> dump");
            Assert.Contains("CardPuzzleQuantityTxt \"45\"", dumps[1]);
            Assert.Contains("Name \"Card 5\"\n            Desc \"Needs 10 pieces\"", dumps[1]);
            Assert.Contains("Name \"Gold\"\n            Desc \"Needs 20 pieces\"", dumps[1]);
            Assert.Contains("socket CARD_PUZZLE_USE {\"shop_id\":1,\"item_id\":1,", output);
            // The quantity drops from 45 to 35, the 10 pieces the first cell needs.
            Assert.Contains("CardPuzzleQuantityTxt \"35\"", dumps[2]);
            Assert.Contains("Text \"Exchanged.\"", dumps[2]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void DailyWheelOverTheEventsSpinsToTheSlotWonAndCloses()
        {
            // Dump 1 is the wheel as opened, dump 2 follows the spin, and dump 3 follows closing
            // the wheel.
            var output = Events().Run(Then("dump", "click DailyWheelView/SpinButton", "wait 1", "dump", "click DailyWheelView/CloseButton", "wait 0.5", "dump"));

            var dumps = output.Split("> dump");
            Assert.Contains("PopupNotify\n    DailyWheelView\n      SlotContent\n        Slot1", dumps[1]);
            Assert.Contains("Slot3\n          txtQuantity \"x8k\"", dumps[1]);
            Assert.Contains("socket EVENT_DAILY_WHEEL_SPIN {", output);
            // After a spin the button stays locked and the won slot carries fx_selected.
            Assert.Contains("default [image m_Sprite]\n          fx_selected\n      SpinButton [button, not interactable]", dumps[2]);
            Assert.Contains("txtResult \"You won Gold!\"", dumps[2]);
            Assert.DoesNotContain("DailyWheelView", dumps[3]);
            // Closing the wheel leaves the events view it sat over.
            Assert.Contains("EventView", dumps[3]);
            Assert.DoesNotContain("Exception", output);
        }
    

        /// <summary>
        /// Arguments alternate key and value. An odd count throws at keyValues[i + 1], a non-string
        /// key fails the cast, and a repeated key keeps its last value.
        /// </summary>
        static Dictionary<string, object> Dict(params object[] keyValues)
        {
            var dict = new Dictionary<string, object>();
            for (int i = 0; i < keyValues.Length; i += 2)
            {
                dict[(string)keyValues[i]] = keyValues[i + 1];
            }
            return dict;
        }

        /// <summary>
        /// Builds a milestone carrying the given number of identical rewards, each of type 3 with
        /// quantity 100.
        /// </summary>
        static Dictionary<string, object> MileStone(int id, int value, int rewards = 1) =>
            Dict("event_detail_id", id, "milestone_value", value, "rewards", Enumerable.Range(0, rewards).Select(x => (object)Dict("itemGroupType", 3, "asset", "h_icon_1", "quantity", 100)).ToList());

        /// <summary>
        /// Instantiates a copy of the named Resources prefab and returns its component T.
        /// </summary>
        static T View<T>(string name) => UnityEngine.Object.Instantiate(Resources.Load<GameObject>(name)).GetComponent<T>();

        [Fact]
        public void AnEventNeedsItsDetailUntilItHasMilestones()
        {
            // An event without milestones still needs its detail; the start date is split at the
            // space into Date and Time.
            var plain = new EventData(Dict("event_id", 4, "type", 4, "start_date", "2026-12-01 08:30"));
            Assert.False(plain.IsUpdatedData);
            Assert.Equal(("2026-12-01", "08:30"), (plain.StartDate.Date, plain.StartDate.Time));

            // Update with milestones marks the event updated, and one built with milestones starts
            // updated.
            plain.Update(Dict("milestones", new List<object> { MileStone(21, 1000) }));
            Assert.True(plain.IsUpdatedData);
            Assert.Equal(21, plain.MileStones.Single().EventDetailId);

            var withMileStones = new EventData(Dict("event_id", 1, "type", 1, "milestones", new List<object> { MileStone(11, 1) }));
            Assert.True(withMileStones.IsUpdatedData);
        }

        [Fact]
        public void DailyLoginDaysAreReceivedWhenListedElseReachableUpToTheLoginCount()
        {
            var daily = new EventData(Dict("event_id", 1, "type", 1, "milestones", new List<object> { MileStone(11, 1), MileStone(12, 2), MileStone(13, 3, 2), MileStone(14, 7) }));
            var view = View<BCDailyLoginView>("DailyLogin");

            // With day_count 3 and details [12], milestone 12 (day 2) is Received. Days 1 and 3
            // are Active because their values are no more than 3, and day 7 is None. FirstDay and
            // LastDay are the lowest and highest milestone values, 1 and 7.
            view.SetData(daily, Dict("day_count", 3, "details", new List<object> { 12 }));

            Assert.Equal(new[] { EnumMilestoneStatus.Active, EnumMilestoneStatus.Received, EnumMilestoneStatus.Active, EnumMilestoneStatus.None }, daily.MileStones.Select(x => x.Status));
            Assert.Equal((1, 7), (view.FirstDay, view.LastDay));
        }

        [Fact]
        public void CardPuzzleShowsTheConfigCellsTheReplyListsWithItsQuantity()
        {
            BCCache.Api.DataConfig = new DataConfig(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/data_config.json")).JsonToDictionary());
            // Item 1 is complete, item 2 has only a puzzle_require, and item 3 only an id.
            var config = new CardPuzzleData().Parse(Dict("shop_id", 1, "items", new List<object> { Dict("id", 1, "card_type", 1, "value", 1, "puzzle_require", 10), Dict("id", 2, "puzzle_require", 20), Dict("id", 3) }));
            var view = View<CardPuzzleView>("CardPuzzleView");

            // The reply lists items 3 and 1, but the cells follow config order, 1 then 3.
            view.SetData(Dict("quantity", 45, "items", new List<object> { 3, 1 }), config);

            Assert.Equal(new[] { 1, 3 }, view.CardPuzzleListData.Select(x => x.id));
            Assert.Equal("45", view.CardPuzzleQuantityTxt.text);
            // The Suite cell, reused for a plain card, confirms the card and not the Suite's item.
            view.SetData(Dict("quantity", 45, "items", new List<object> { 2 }), config);
            Assert.Null(((CardPuzzleItemView)view.Scroller.ActiveCells.Single()).PuzzleItemData);
            // A shop config without items lists no cells.
            view.SetData(Dict("quantity", 5, "items", new List<object>()), new CardPuzzleData().Parse(Dict("shop_id", 2)));
            Assert.Empty(view.CardPuzzleListData);
        }
    

        [Fact]
        public void ATabShowsThePanelOfItsEventType()
        {
            // The hidden type 34 gets no tab, and the remaining tabs keep the given order, 6 then
            // 0.
            var view = View<BCEventView>("EventView");
            view.SetData(new List<EventData>
            {
                new EventData(Dict("event_id", 9, "type", 6, "milestones", new List<object> { MileStone(61, 1) })),
                new EventData(Dict("event_id", 5, "type", 34)) { IsHide = true },
                new EventData(Dict("event_id", 1, "type", 0)),
            });
            // Completing the transition selects the first tab, so the top boss panel shows with
            // its milestone 1 and the type 0 panel stays hidden.
            view.OnTransitionInComplete();

            var tabs = Enumerable.Range(0, view.Container.childCount).Select(i => view.Container.GetChild(i).GetComponent<BCEventTabView>()).ToArray();
            Assert.Equal(new[] { 6, 0 }, tabs.Select(x => x.Type));
            Assert.True(tabs[0].SelectedGo.activeSelf);
            Assert.True(view.TopBossDamage.gameObject.activeSelf);
            Assert.NotNull(view.TopBossDamage.transform.Find("DrawView/Content/MileStone1"));
            Assert.False(view.TutorialEvent.gameObject.activeSelf);

            // Clicking the second tab swaps both the visible panel and the selection marker.
            tabs[1].TabButton.onClick.Invoke();
            Assert.True(view.TutorialEvent.gameObject.activeSelf);
            Assert.False(view.TopBossDamage.gameObject.activeSelf);
            Assert.Equal((false, true), (tabs[0].SelectedGo.activeSelf, tabs[1].SelectedGo.activeSelf));
        }
    }
}
