/*
 * Friend popup controller. SetData stores FriendData and opens the first tab. A tab click picks
 * which of the three lists feeds the DynamicScroller. A row's button either opens a chat tab or
 * goes to the server, and on reply the local lists are edited to match and the scroller reloads.
 * Chat tabs are made on demand, one per user id, and share BCChatClient's Unread set and message
 * store: selecting a tab removes its user from Unread and redraws the messages, while each
 * incoming private message reruns ShowChats. _currentTab must be set before messages are shown or
 * sent.
 */
using System.Collections.Generic;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;
using WELRALIX.DynamicScroller;

/// <summary>
/// Popup ("FriendView") with a tab per row feature (friends, friend requests, players to ask) and a
/// chat tab per friend chatted with.
/// </summary>
public class BCFriendView : MonoBehaviour, IDynamicScrollerDelegate
{
    public DynamicScroller Scroller;
    public BCFriendCellView prefabItem;
    public List<BCTabView> Tabs;
    public Transform ChatTabs;
    public BCChatTabView prefabChatTab;
    public GameObject ChatGroup;
    public InputField inputChat;
    public Transform ChatMessages;
    public Text prefabChatMessage;

    private FriendData _data;
    private List<FriendCellData> _rows = new List<FriendCellData>();
    private EnumFeature _feature;
    private readonly List<BCChatTabView> _chatTabs = new List<BCChatTabView>();
    private BCChatTabView _currentTab;
    private float _cellSize;

    private void Awake()
    {
        // The row height is measured before the prefab is hidden, and every row uses this one
        // size.
        _cellSize = prefabItem.GetComponent<RectTransform>().rect.size.y;
        // The prefabs stay only as templates, so they start hidden.
        prefabItem.gameObject.SetActive(false);
        prefabChatTab.gameObject.SetActive(false);
        prefabChatMessage.gameObject.SetActive(false);
        ChatGroup.SetActive(false);
        Scroller.Delegate = this;
        foreach (var tab in Tabs)
        {
            // All tabs share one handler; the clicked tab's Type decides the list.
            tab.OnClickAction = OnClickTab;
        }
        // Typed text goes out when the editing ends, to the friend of the selected chat tab.
        inputChat.onEndEdit.AddListener(OnEndEditChat);
    }

    private void OnEnable()
    {
        // The message handler is attached only while the popup is active and removed in OnDisable.
        BCChatClient.Api.OnPrivateMessage += OnPrivateMessage;
    }

    private void OnDisable()
    {
        BCChatClient.Api.OnPrivateMessage -= OnPrivateMessage;
    }

    /// <summary>
    /// Opens on the first tab (the friends).
    /// </summary>
    public void SetData(FriendData data)
    {
        // _data must be set before OnClickTab, which reads its lists.
        _data = data;
        OnClickTab(Tabs[0]);
        ShowChats();
    }

    private void OnClickTab(BCTabView tab)
    {
        foreach (var item in Tabs)
        {
            item.EnableSelected(item == tab);
        }
        _feature = tab.Type;
        switch (_feature)
        {
            case EnumFeature.FriendRequest:
                // _rows refers to the list inside _data, so the removals in OnCellAction show on
                // the next reload without picking the tab again.
                _rows = _data.ListRequest;
                break;
            case EnumFeature.FriendSearch:
                _rows = _data.ListSearch;
                break;
            // Any tab type other than request or search shows the friend list.
            default:
                _rows = _data.ListFriend;
                break;
        }
        Scroller.ReloadData(true);
    }

    public int GetCellCount(DynamicScroller scroller)
    {
        return _rows.Count;
    }

    public float GetCellSize(DynamicScroller scroller, int dataIndex)
    {
        return _cellSize;
    }

    public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
    {
        var cell = scroller.GetCellView(prefabItem, dataIndex) as BCFriendCellView;
        // Cells are cloned from the prefab that Awake hid, so each is activated here.
        cell.gameObject.SetActive(true);
        // The row's chat notice comes from whether its user id is still in BCChatClient's Unread.
        cell.SetData(_rows[dataIndex], _feature, BCChatClient.Api.Unread.Contains(_rows[dataIndex].UserID));
        cell.OnAction = OnCellAction;
        return cell;
    }

    private void OnCellAction(BCFriendCellView cell, BCFriendButtonView btn)
    {
        var data = cell.Data;
        if (btn.Action == EnumFriendAction.Chat)
        {
            // Chat opens or reuses the user's tab locally and makes no server call.
            SelectChat(GetChatTab(data));
            return;
        }
        // The list edits happen in the callback, so the rows change only after the server has
        // answered.
        BCGameController.Api.FriendDoAction(data.UserID, data.Nick, btn.Action, () =>
        {
            // The row shows what the server took: a gift goes once a day, a removed friend leaves,
            // an accepted request becomes a friend, a denied one leaves, and so does a player asked.
            switch (btn.Action)
            {
                case EnumFriendAction.SendGift:
                    data.IsAvaiableSend = false;
                    break;
                case EnumFriendAction.ReceiveGift:
                    data.IsAvaiableReceive = false;
                    break;
                case EnumFriendAction.UnFriend:
                    _data.ListFriend.Remove(data);
                    break;
                case EnumFriendAction.AcceptRequest:
                    _data.ListRequest.Remove(data);
                    // The same row object moves from the request list to the friend list.
                    _data.ListFriend.Add(data);
                    break;
                case EnumFriendAction.DenyRequest:
                    _data.ListRequest.Remove(data);
                    break;
                case EnumFriendAction.SendRequest:
                    _data.ListSearch.Remove(data);
                    break;
            }
            Scroller.ReloadData();
        });
    }

    private void OnPrivateMessage(int userId)
    {
        ShowChats();
    }

    /// <summary>
    /// The selected chat tab's messages are read as they come; a row's player with unread messages
    /// gets a chat tab, and the tab and the row's chat button a notice until the tab is selected.
    /// </summary>
    private void ShowChats()
    {
        var chat = BCChatClient.Api;
        // Remove returns true only when the selected user had unread messages. In that case the
        // messages are redrawn and no notice is raised, because the id is already gone. For
        // example, tab for user 7 is open and user 7 writes: Unread loses 7 and the chat redraws.
        if (_currentTab != null && chat.Unread.Remove(_currentTab.Data.UserID))
        {
            ShowMessages();
        }
        foreach (var unreadId in chat.Unread)
        {
            // Friends are searched first, then requests. An unread id in neither list gets no tab.
            var data = _data.ListFriend.Find(x => x.UserID == unreadId) ?? _data.ListRequest.Find(x => x.UserID == unreadId);
            if (data != null)
            {
                // GetChatTab creates the tab if it doesn't exist, so an unread message opens a tab
                // on its own.
                GetChatTab(data).EnableNotify(true);
            }
        }
        // The reload makes each row's chat notice follow the updated Unread set.
        Scroller.ReloadData();
    }

    private BCChatTabView GetChatTab(FriendCellData data)
    {
        // There is at most one tab per UserID; a second request for the same user returns the
        // existing tab.
        var tab = _chatTabs.Find(x => x.Data.UserID == data.UserID);
        if (tab == null)
        {
            tab = Instantiate(prefabChatTab, ChatTabs, false);
            tab.name = "ChatTab_" + data.Nick;
            tab.gameObject.SetActive(true);
            tab.SetData(data);
            tab.OnClickAction = SelectChat;
            tab.OnClickCloseAction = CloseChat;
            _chatTabs.Add(tab);
        }
        return tab;
    }

    private void SelectChat(BCChatTabView tab)
    {
        foreach (var other in _chatTabs)
        {
            other.EnableSelected(false);
        }
        tab.EnableSelected(true);
        tab.EnableNotify(false);
        _currentTab = tab;
        ChatGroup.SetActive(true);
        // Dropping the id from Unread before the reload clears the row's notice too.
        BCChatClient.Api.Unread.Remove(tab.Data.UserID);
        ShowMessages();
        Scroller.ReloadData();
    }

    /// <summary>
    /// The selected tab's messages, sent and received, a text row each.
    /// </summary>
    private void ShowMessages()
    {
        foreach (Transform row in ChatMessages)
        {
            // The template sits among the message rows and is skipped so it survives the clear.
            if (row != prefabChatMessage.transform)
            {
                Destroy(row.gameObject);
            }
        }
        List<string> messages;
        // A user with no stored messages leaves the list empty.
        if (!BCChatClient.Api.Messages.TryGetValue(_currentTab.Data.UserID, out messages)) return;
        foreach (var message in messages)
        {
            var row = Instantiate(prefabChatMessage, ChatMessages, false);
            row.name = "Message";
            row.text = message;
            row.gameObject.SetActive(true);
        }
    }

    private void CloseChat(BCChatTabView tab)
    {
        _chatTabs.Remove(tab);
        Destroy(tab.gameObject);
        // When the last tab closes, the chat area hides and _currentTab is cleared.
        if (_chatTabs.Count == 0)
        {
            _currentTab = null;
            ChatGroup.SetActive(false);
        }
        else if (tab == _currentTab)
        {
            // Closing the selected tab selects the first remaining one; closing any other tab
            // keeps the selection.
            SelectChat(_chatTabs[0]);
        }
    }

    private void OnEndEditChat(string text)
    {
        // The text goes to the selected tab's user. The field is emptied and the messages are
        // redrawn from BCChatClient's store.
        BCChatClient.Api.SendPrivateMessage(_currentTab.Data.UserID, text);
        inputChat.text = "";
        ShowMessages();
    }

    public void OnClickClose()
    {
        BCViewHelper.Api.Popup.Hide("FriendView");
    }
}
