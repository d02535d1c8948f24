using System.Collections.Generic;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;
using WELRALIX.DynamicScroller;

/// <summary>
/// Popup ("FriendView") with the friend list and a chat tab per friend chatted with.
/// </summary>
public class BCFriendView : MonoBehaviour, IDynamicScrollerDelegate
{
    public DynamicScroller Scroller;
    public BCFriendCellView prefabItem;
    public Transform ChatTabs;
    public BCChatTabView prefabChatTab;
    public GameObject ChatGroup;
    public InputField inputChat;

    private readonly List<FriendCellData> _friends = new List<FriendCellData>();
    private readonly List<BCChatTabView> _chatTabs = new List<BCChatTabView>();
    private BCChatTabView _currentTab;
    private float _cellSize;

    private void Awake()
    {
        _cellSize = prefabItem.GetComponent<RectTransform>().rect.size.y;
        prefabItem.gameObject.SetActive(false);
        prefabChatTab.gameObject.SetActive(false);
        ChatGroup.SetActive(false);
        Scroller.Delegate = this;
        // Typed text goes out when the editing ends, to the friend of the selected chat tab.
        inputChat.onEndEdit.AddListener(OnEndEditChat);
    }

    public void SetData(FriendData data)
    {
        _friends.Clear();
        _friends.AddRange(data.ListFriend);
        Scroller.ReloadData(true);
    }

    public int GetCellCount(DynamicScroller scroller)
    {
        return _friends.Count;
    }

    public float GetCellSize(DynamicScroller scroller, int dataIndex)
    {
        return _cellSize;
    }

    public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
    {
        var cell = scroller.GetCellView(prefabItem, dataIndex) as BCFriendCellView;
        cell.gameObject.SetActive(true);
        cell.SetData(_friends[dataIndex], EnumFeature.FriendList);
        cell.OnAction = OnCellAction;
        return cell;
    }

    private void OnCellAction(BCFriendCellView cell, BCFriendButtonView btn)
    {
        var data = cell.Data;
        if (btn.Action == EnumFriendAction.Chat)
        {
            OpenChat(data);
            return;
        }
        BCGameController.Api.FriendDoAction(data.UserID, data.Nick, btn.Action, () =>
        {
            // The row shows what the server took: a gift goes once a day, a removed friend leaves.
            switch (btn.Action)
            {
                case EnumFriendAction.SendGift:
                    data.IsAvaiableSend = false;
                    break;
                case EnumFriendAction.ReceiveGift:
                    data.IsAvaiableReceive = false;
                    break;
                case EnumFriendAction.UnFriend:
                    _friends.Remove(data);
                    break;
            }
            Scroller.ReloadData();
        });
    }

    private void OpenChat(FriendCellData data)
    {
        var tab = _chatTabs.Find(x => x.Data == data);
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
        ChatGroup.SetActive(true);
        SelectChat(tab);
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
    }

    private void CloseChat(BCChatTabView tab)
    {
        _chatTabs.Remove(tab);
        Destroy(tab.gameObject);
        if (_chatTabs.Count == 0)
        {
            _currentTab = null;
            ChatGroup.SetActive(false);
        }
        else if (tab == _currentTab)
        {
            SelectChat(_chatTabs[0]);
        }
    }

    private void OnEndEditChat(string text)
    {
        BCChatClient.Api.sendPrivateChat(_currentTab.Data.UserID, text, BCModel.Api.Player.InfoBase.Nick);
        inputChat.text = "";
    }

    public void OnClickClose()
    {
        BCViewHelper.Api.Popup.Hide("FriendView");
    }
}
