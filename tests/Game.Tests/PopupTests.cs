/*
 * Opens the lobby popups from Central through GameRun scripts and checks the printed hierarchy
 * dumps, plus direct tests on views built from the sample views bundle and on MailItemData
 * parsing. Dump lines are indented by depth, so each multi-line expected string pins names, values
 * and parent-child nesting together, not just that the texts appear somewhere. Most runs use
 * popups.json; the inventory tab test uses the default lobby.json. Outputs are split at each ">
 * dump" marker, so slice 0 holds what was logged before the first dump and slice n holds the nth
 * dump onward.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The lobby popups opened from Central, run with the sample view data and a server script.
    public class PopupTests
    {
        /// <summary>
        /// The sample preferences start the game logged in; the script path picks the server's
        /// replies.
        /// </summary>
        static GameRun LoggedIn(string script = "stubs/Server/scripts/lobby.json") => new GameRun { Prefs = GameRun.SamplePrefs, Script = script };

        /// <summary>
        /// The server script with data for the mail, leaderboard, friends, inventory, VIP and fish
        /// wiki popups.
        /// </summary>
        static GameRun Popups() => LoggedIn("stubs/Server/scripts/popups.json");

        [Fact]
        public void InventoryTabsAndCloseComeFromTheViewData()
        {
            // The first wait lets the lobby finish loading before the Central button is clicked.
            var output = LoggedIn().Run("wait 4", "click Central/InventoryButton", "wait 2", "dump",
                "click InventoryView/Tabs/InventorySkill/TabButton", "wait 0.5", "dump", "click InventoryView/CloseButton", "wait 1", "dump");

            var dumps = output.Split("> dump");
            // The icon, its Border button and the quantity text must be consecutive children in
            // this order.
            Assert.Contains("Item [image gold_box]\n            Border [button] [image m_Sprite]\n            txtQuantity \"x2\"", dumps[1]);
            Assert.Contains("Item [image skill_lock]", dumps[1]);
            Assert.Contains("txtSL \"Quantity: 2\"", dumps[1]);
            // The skill tab swaps the cell contents instead of adding to them.
            Assert.DoesNotContain("gold_box", dumps[2]);
            Assert.Contains("txtSL \"Quantity: 5\"", dumps[2]);
            // The close button removes the whole view, not just hides its contents.
            Assert.DoesNotContain("InventoryView", dumps[3]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void MailShowsOneRowPerMailAndTheNewMailNotice()
        {
            // ItemDetail is closed before MailView, so the last dump must show neither.
            var output = Popups().Run("wait Central", "wait 2", "dump", "click Central/MailButton", "wait 2", "dump", "click Mail_1/Items/Reward/Border", "wait 1", "dump",
                "click ItemDetail/CloseButton", "click MailView/CloseButton", "wait 1", "dump");

            var dumps = output.Split("> dump");
            // The new-mail notice is shown in the lobby before the mail popup is opened.
            Assert.Contains("MailNotify", dumps[1]);
            Assert.Contains("[server] socket MAIL_GET_ALL", output);
            // After the mail list is opened the notice is gone.
            Assert.DoesNotContain("MailNotify", dumps[2]);
            Assert.Contains("Mail_1\n          txtTitle \"Welcome aboard\"\n          txtDesc \"Welcome, Captain! Here is a gift to start with.\"\n"
                + "          txtDate \"10/12/2026 08:00\"\n          txtExpired \"24/12/2026 08:00\"", dumps[2]);
            // Reward quantities are shortened: "x5k" is the same form SetResourceData gives for
            // 5000 in the icon test below.
            Assert.Contains("Border [button] [image m_Sprite]\n              txtQuantity \"x5k\"\n              Item [image h_icon_1]", dumps[2]);
            Assert.Contains("Item [image card_1]", dumps[2]);
            Assert.Contains("Mail_2\n          txtTitle \"Rank 3 this week\"", dumps[2]);
            // Clicking a mail reward's border opens ItemDetail for that reward, with its name,
            // quantity and description.
            Assert.Contains("Item [image h_icon_1]\n        Gold [button]\n        ExpValueText \"\"\n        default [image m_Sprite]\n"
                + "      Name \"Gold\"\n      Quantity \"Quantity: 5k\"\n      Desc \"Gold to fire with.\"", dumps[3]);
            // Closing ItemDetail and then MailView leaves neither in the hierarchy.
            Assert.DoesNotContain("MailView", dumps[4]);
            Assert.DoesNotContain("ItemDetail", dumps[4]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void LeaderboardTabsFetchTheirTypeAndShowItsRowsAndMyRank()
        {
            // The first tab is fetched on opening; clicking the gold tab fetches again with its
            // own type.
            var output = Popups().Run("wait 4", "click Central/LeaderboardButton", "wait 2", "dump",
                "click LeaderboardView/Tabs/LeaderboardGold/TabButton", "wait 1", "dump", "click LeaderboardView/CloseButton", "wait 1", "dump");

            var dumps = output.Split("> dump");
            // The opening fetch asks for type 1 and is logged before the first dump.
            Assert.Contains("[server] socket GET_LEADERBOARD {\"type\":1,", dumps[0]);
            Assert.Contains("txtRank \"1\"\n            avatarView\n              Border [image border_2]\n              Avatar [image avatar_2]\n            txtName \"Marlin\"", dumps[1]);
            Assert.Contains("txtName \"Nemo\"", dumps[1]);
            // The player's own row sits under myRank, apart from the list rows.
            Assert.Contains("myRank\n        txtRank \"15\"", dumps[1]);
            Assert.Contains("txtValueTitle \"Level\"", dumps[1]);
            Assert.Contains("LeaderboardLevel\n          goSelected", dumps[1]);
            // Only the active tab carries goSelected, so exactly one match per dump.
            Assert.Equal(1, GameRun.Count(dumps[1], "goSelected"));
            // The type 2 request is logged after the first dump, when the gold tab is clicked, so
            // it falls in slice 1.
            Assert.Contains("[server] socket GET_LEADERBOARD {\"type\":2,", dumps[1]);
            Assert.Contains("txtName \"Goldie\"\n            txtValue \"9.800.000\"", dumps[2]);
            // The gold rows replace the level rows rather than being appended to them.
            Assert.DoesNotContain("Marlin", dumps[2]);
            // The player's own row now shows gold as its value, with the value title switched to
            // match.
            Assert.Contains("txtName \"Captain\"\n        txtValue \"125.000\"", dumps[2]);
            Assert.Contains("txtValueTitle \"Gold\"", dumps[2]);
            Assert.Contains("LeaderboardGold\n          goSelected", dumps[2]);
            Assert.Equal(1, GameRun.Count(dumps[2], "goSelected"));
            Assert.DoesNotContain("LeaderboardView", dumps[3]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void FriendsListSendsTheGiftOfItsRowAndChatsPrivatelyAndShowsAReceivedMessage()
        {
            // "prefabItem(Clone)/..." resolves to the first friend row, so the gift and the chat
            // go to that row's player.
            var output = Popups().Run("wait 4", "click Central/FriendButton", "wait 2", "dump", "click prefabItem(Clone)/SendGift", "wait 0.5",
                "click prefabItem(Clone)/Chat", "wait 0.5", "type FriendView/ChatGroup/inputChat hello Marlin", "wait 0.5", "dump",
                "click FriendView/CloseButton", "wait 1", "dump");

            var dumps = output.Split("> dump");
            // Marlin's pushed message: a notice on his chat tab and row until the tab is selected.
            Assert.Contains("txtName \"Marlin\"\n          Notify", dumps[1]);
            Assert.Contains("SendGift [button]\n            ReceiveGift [button]\n            Chat [button]\n              Notify\n            UnFriend [button]\n"
                + "            AvatarView\n              Border [image border_2]\n              Avatar [image avatar_2]\n"
                + "            txtName \"Marlin\"\n            txtLevel \"20\"\n            txtOnline \"Online\"", dumps[1]);
            // A row further down has its Chat button non-interactable.
            Assert.Contains("Chat [button, not interactable]", dumps[1]);
            Assert.Contains("txtName \"Nemo\"\n            txtLevel \"7\"\n            txtOnline \"Offline\"", dumps[1]);
            // The gift request carries the row's UserID.
            Assert.Contains("[server] socket FRIEND_SEND_GIFT {\"UserID\":2002,", output);
            // The gift is confirmed by a FlyText naming the item and the friend.
            Assert.Contains("FlyText \"You sent 1 Gold box to Marlin.\"", dumps[2]);
            // Only SendGift is disabled after sending; ReceiveGift stays interactable.
            Assert.Contains("SendGift [button, not interactable]\n            ReceiveGift [button]", dumps[2]);
            Assert.Contains("ChatTab_Marlin [button]", dumps[2]);
            // Opening the chat tab clears the pushed-message notice on the friend row.
            Assert.DoesNotContain("txtName \"Marlin\"\n          Notify", dumps[2]);
            Assert.Contains("Chat [button]\n            UnFriend [button]\n            AvatarView\n              Border [image border_2]", dumps[2]);
            // The received message and the one typed are listed in arrival order.
            Assert.Contains("Messages\n          Message \"Marlin: Hi Captain!\"\n          Message \"Captain: hello Marlin\"", dumps[2]);
            // Chatting opens a second login to the "Chat" zone with the player's name and token.
            Assert.Contains("[server] socket $login {\"user\":\"captain\",\"pass\":\"standin-token\",\"zone\":\"Chat\"", output);
            // The private message goes to the friend's UserID, with the sender's display name in
            // params.
            Assert.Contains("[server] socket $privmsg {\"msg\":\"hello Marlin\",\"to\":2002,\"params\":{\"username\":\"Captain\"}}", output);
            Assert.DoesNotContain("FriendView", dumps[3]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void FriendRequestsAreAcceptedOrDeniedAndSearchedPlayersAsked()
        {
            // The first request row is accepted and then the next first row denied; the search
            // tab's first row gets a friend request.
            var output = Popups().Run("wait 4", "click Central/FriendButton", "wait 2", "click Tabs/FriendRequest/TabButton", "wait 0.5", "dump",
                "click prefabItem(Clone)/AcceptRequest", "wait 0.5", "click prefabItem(Clone)/DenyRequest", "wait 0.5", "click Tabs/FriendSearch/TabButton", "wait 0.5",
                "click prefabItem(Clone)/SendRequest", "wait 0.5", "dump", "click Tabs/FriendList/TabButton", "wait 0.5", "dump");

            var dumps = output.Split("> dump");
            // Request rows carry Accept and Deny buttons after the Chat button.
            Assert.Contains("Chat [button]\n            AcceptRequest [button]\n            DenyRequest [button]\n            AvatarView\n", dumps[1]);
            // Dory's avatar id is not in the config: a Facebook id, whose picture does not come, so the image hides.
            Assert.Contains("Border [image border_1]\n              Avatar\n            txtName \"Dory\"", dumps[1]);
            Assert.Contains("txtName \"Gill\"", dumps[1]);
            Assert.Contains("[server] socket FRIEND_ACCEPT_REQUEST {\"UserID\":2004,", output);
            Assert.Contains("[server] socket FRIEND_DENY_REQUEST {\"UserID\":2005,", output);
            Assert.Contains("[server] socket FRIEND_SEND_REQUEST {\"UserID\":2006,", output);
            // At the second dump, taken on the search tab after the request was sent, no rows are
            // left.
            Assert.DoesNotContain("prefabItem(Clone)", dumps[2]);
            // The accepted requester now appears in the friend list and the denied one does not.
            Assert.Contains("txtName \"Dory\"", dumps[3]);
            Assert.DoesNotContain("Gill", dumps[3]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void OwnInfoOpensFromTheBattlesWingPicker()
        {
            // Own info is reached through the battle's desk avatar and the wing picker's UserInfo
            // button, not from the lobby.
            var output = Popups().Run("wait 4", "click Central/BattleButton", "wait 4", "click Desk0/AvatarButton", "click ChangeWingPanel/UserInfo", "wait 1", "dump");

            // The full view shows own level, VIP, gold and gem, with gold in the dotted thousands
            // format.
            Assert.Contains("UserInfoFullView\n      CloseButton [button]\n      AvatarView\n        Border [image border_1]\n        Avatar [image avatar_1]\n"
                + "      txtName \"Captain\"\n      txtLevel \"12\"\n      txtVip \"VIP 2\"\n      txtGold \"125.000\"\n      txtGem \"350\"", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void InventoryCellsSelectAndItemsAreUsedByTheirSubType()
        {
            // The screen tap selects a cell by position; the use views are then driven through
            // their buttons and the ItemDetail each icon opens.
            var output = Popups().Run("wait 4", "click Central/InventoryButton", "wait 2", "tap 640 275", "wait 0.5", "click InventoryView/DetailView/btnUse", "click itemView/Basic gun", "wait 1", "dump",
                "click ItemDetail/CloseButton", "click InventoryUseItemView/CloseButton", "click prefabItem(Clone)/Border", "wait 0.5", "click InventoryView/DetailView/btnUse", "wait 1", "click InventoryUseItemView/btnAdd", "click itemView/Gold box", "wait 1", "dump",
                "click ItemDetail/CloseButton", "click InventoryUseItemView/btnUse_Gold box", "wait 1", "dump", "click InventoryView/DetailView/btnUse", "wait 1", "click InventoryUseItemView/btnUse_Basic gun", "wait 1", "dump",
                "click EquipmentUnlockSuccess/CloseButton", "tap 640 275", "wait 0.5", "click InventoryView/DetailView/btnUse", "wait 1", "dump",
                "click InventoryUseItemView/CloseButton", "click InventoryView/CloseButton", "wait 1", "dump");

            var dumps = output.Split("> dump");
            // The tap on the second cell shows the gun; a click on the first brings the gold box back.
            Assert.Contains("txtName \"Basic gun\"\n        txtSL \"Quantity: 1\"\n        txtDesc \"Fires 1 bullet at a time.\"", dumps[1]);
            // The gun's ItemDetail takes the parameters of the skin whose asset is its loc_id.
            Assert.Contains("Name \"Basic gun\"\n      Quantity \"Quantity: 1\"\n      Desc \"Fires 1 bullet at a time.\"", dumps[1]);
            Assert.Contains("txtName \"Gold box\"\n        txtSL \"Quantity: 2\"\n        txtDesc \"Open it for gold.\"", dumps[2]);
            Assert.Contains("InventoryUseItemView", dumps[2]);
            // btnAdd raised the count to 2, the box's full quantity.
            Assert.Contains("txtCurrentQuantity \"2\"", dumps[2]);
            // Using the box sends its id, the chosen quantity and its item group type.
            Assert.Contains("[server] socket INVENTORY_USE_ITEM {\"id\":1,\"quantity\":2,\"itemGroupType\":1,", dumps[2]);
            // The use view's icon opens ItemDetail with its item.
            Assert.Contains("Name \"Gold box\"\n      Quantity \"Quantity: 2\"\n      Desc \"Open it for gold.\"", dumps[2]);
            // The reply's text is shown in a FlyText with the opened count and the gold gained.
            Assert.Contains("FlyText \"You used the item: <color=yellow>2 opened, 10000 Gold</color>\"", dumps[3]);
            // All boxes used, the gold box cell is gone from the inventory.
            Assert.DoesNotContain("gold_box", dumps[3]);
            // The indentation pins the view at its depth, so only that node must be gone.
            Assert.DoesNotContain("    InventoryUseItemView", dumps[3]);
            // Using the gun sends its own id with quantity 1.
            Assert.Contains("[server] socket INVENTORY_USE_ITEM {\"id\":3,\"quantity\":1,", dumps[3]);
            // An equipment item opens EquipmentUnlockSuccess with its image, name and duration.
            Assert.Contains("EquipmentUnlockSuccess\n      Image [image gun_1]\n      txtName \"Basic gun\"\n      txtTitle \"Unlocked!\"\n      txtExp \"7 days\"", dumps[4]);
            // Li xi's use view hides the gun's name with TopGroup.
            Assert.Contains("btnUse_Li xi", dumps[5]);
            Assert.DoesNotContain("Basic gun", dumps[5]);
            // Closing the unlock popup, the use view and the inventory leaves none of them.
            Assert.DoesNotContain("EquipmentUnlockSuccess", dumps[6]);
            Assert.DoesNotContain("InventoryView", dumps[6]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void UseItemQuantityStaysWithinTheItemsQuantityAndTheConfigsMaximum()
        {
            // The sample views bundle holds the view prefabs as JSON under "assets".
            var views = JObject.Parse(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/bundles/views")));
            // PrefabData.Build makes the view from that JSON, so its buttons can be driven without
            // a running game.
            var view = PrefabData.Build("InventoryUseItemView", views["assets"]["InventoryUseItemView"], null, true).GetComponent<BCInventoryUseItemView>();
            // Config maximum for the use quantity.
            BCConfig.Api.MaxBuyQuantity = 5;
            // Invokes the named button's onClick the given number of times and returns the
            // quantity then shown.
            string Click(string button, int times)
            {
                for (int i = 0; i < times; i++) view.transform.Find(button).GetComponent<Button>().onClick.Invoke();
                return view.txtCurrentQuantity.text;
            }

            view.SetData(new ItemData { Quantity = 3, LocId = "GOLD_BOX" });
            // With 3 items, four adds stop at 3.
            Assert.Equal("3", Click("btnAdd", 4));
            // Four minuses from 3 stop at 1, not 0.
            Assert.Equal("1", Click("btnMinus", 4));
            view.SetData(new ItemData { Quantity = 9, LocId = "GOLD_BOX" });
            // With 9 items and a maximum of 5, nine adds stop at 5: the lower of the two bounds.
            Assert.Equal("5", Click("btnAdd", 9));
        }

        [Fact]
        public void AnItemIconShowsAResourcesQuantityAndDoesWithoutItsOptionalTexts()
        {
            var views = JObject.Parse(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/bundles/views")));
            var icon = PrefabData.Build("InventoryUseItemView", views["assets"]["InventoryUseItemView"], null, true).GetComponent<BCInventoryUseItemView>().itemView;

            // 5000 gold is shown as "x5k".
            icon.SetResourceData(EnumItemType.ResourcesGold, 5000, true, true);
            Assert.Equal("x5k", icon.txtQuantity.text);
            // With the optional texts removed, the calls below must still run without throwing.
            icon.txtQuantity = null;
            icon.ExpValueText = null;
            icon.SetResourceData(EnumItemType.ResourcesGem, 10);
            icon.SetData("gold_box");
            icon.SetData(new ItemData { Asset = "card_1" });
            // SetData with an ItemData takes the icon's asset from its Asset.
            Assert.Equal("card_1", icon.Item.AssetName);
        }

        [Fact]
        public void VipInfoShowsTheRequiredAmountAndPagesThroughTheLevels()
        {
            // btnNext pages to the next VIP level's description.
            var output = Popups().Run("wait 4", "click Central/VipButton", "wait 2", "dump", "click VipInfoView/btnNext", "wait 0.5", "dump",
                "click VipInfoView/CloseButton", "wait 1", "dump");

            var dumps = output.Split("> dump");
            // The VIP info is requested on opening, before the first dump.
            Assert.Contains("[server] socket GET_VIP_INFO", dumps[0]);
            // 333 to the next level at 1.5 a point: 499.5, cut to 499.
            Assert.Contains("txtRequired \"Charge 499 more to reach VIP 3\"", dumps[1]);
            Assert.Contains("txtVip1 \"2\"", dumps[1]);
            Assert.Contains("txtExp \"300/1000\"", dumps[1]);
            // The level pages start at VIP 0, whatever the player's level.
            Assert.Contains("txtVipN \"VIP 0\"\n      txtVipDesc \"The start of every captain.\"", dumps[1]);
            // The VIP 1 page shows the gun it unlocks.
            Assert.Contains("GunImage [image gun_1]\n      txtGunName \"Basic gun\"", dumps[2]);
            Assert.Contains("txtVipN \"VIP 1\"\n      txtVipDesc \"Unlocks the Basic gun and 2 gifts a day.\"", dumps[2]);
            Assert.DoesNotContain("VipInfoView", dumps[3]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void FishWikiShowsLocalisedFishAndPages()
        {
            var output = Popups().Run("wait 4", "click Central/FishWikiButton", "wait 2", "dump", "click FishWikiView/btnNext", "wait 1", "dump",
                "click FishWikiView/CloseButton", "wait 1", "dump");

            var dumps = output.Split("> dump");
            // txtOrder is the position over the total count; txtGold is the fish's multiplier
            // range.
            Assert.Contains("txtName \"Clownfish\"\n      txtOrder \"1/4\"\n      txtGold \"x2 - x2\"\n      txtDesc \"Small and quick.\"", dumps[1]);
            Assert.Contains("txtName \"Pufferfish\"\n      txtOrder \"2/4\"\n      txtGold \"x10 - x10\"\n      txtDesc \"Swells up when hit.\"", dumps[2]);
            Assert.DoesNotContain("FishWikiView", dumps[3]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void MailItemDataParsesItsTextsDatesAndResourceRewards()
        {
            // Numbers are given as long values, as a JSON deserializer would produce them.
            var mail = new MailItemData(new Dictionary<string, object>
            {
                ["id"] = 7L, ["date"] = 1000L, ["date_expired"] = 20L, ["Type"] = 0L, ["status"] = 0L,
                ["title_loc_id"] = "T", ["title_loc_param"] = new List<object> { 3L, "x" }, ["desc_loc_id"] = "D",
                ["items"] = new List<object> { new Dictionary<string, object> { ["itemGroupType"] = 3L, ["asset"] = "h_icon_1", ["quantity"] = 50L } },
            });

            Assert.Equal(7, mail.Id);
            // "date" counts milliseconds and "date_expired" ticks, both from DateTime.MinValue.
            Assert.Equal(DateTime.MinValue.AddSeconds(1), mail.CreateDate);
            // 20 is taken as ticks.
            Assert.Equal(DateTime.MinValue.AddTicks(20), mail.ExpiredDate);
            // Title parameters are turned into strings, so 3L becomes "3".
            Assert.Equal(new[] { "3", "x" }, mail.TitleLocParam);
            // A missing desc_loc_param gives an empty collection rather than null.
            Assert.Empty(mail.DescLocParam);
            // The one reward keeps its asset and quantity.
            Assert.Equal("h_icon_1", Assert.Single(mail.Rewards).Asset);
            Assert.Equal(50, mail.Rewards[0].Quantity);
        }
    }
}
