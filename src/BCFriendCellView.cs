/*
 * Fills one scroller cell with a friend's avatar, nick, level and online state, then shows or
 * hides its action buttons to suit the list screen it serves. In Awake every button's click is
 * routed to OnClick, which passes both the cell and the pressed button to OnAction. The owner
 * therefore learns which friend and which action were chosen without any button knowing the
 * friend. Cells are rebound through SetData, and each call with one of the three handled features
 * sets the active state of every button again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WELRALIX.DynamicScroller;
using Newtonsoft.Json;
using Studio;
using Studio.BC;

public class BCFriendCellView : DynamicScrollerCellView
{
  #region Public fields
  public BCAvatarView AvatarView;
  public Text txtName;
  public Text txtLevel;
  public Text2 txtOnline;
  public Image iconOnline;
  public List<BCFriendButtonView> Btns;
  public Action<BCFriendCellView, BCFriendButtonView> OnAction;
  #endregion Public fields

  #region public properties
  public FriendCellData Data;
  #endregion public properties

  #region unity methods
  void Awake()
  {
    foreach (var btn in Btns)
    {
      btn.OnClickAction = OnClick;
    }
  }
  #endregion unity methods

  #region Public methods
  public void SetData(FriendCellData data, EnumFeature feature, Boolean isHaveChatMessage = false)
  {
    Data = data;
    AvatarView.SetData(data);
    txtName.text = data.Nick;
    txtLevel.text = data.Level.ToString();
    // Online state drives both the localized label and the sprite of the status icon.
    txtOnline.SetLocalize(data.IsOnline ? "ID_GUI_ONLINE" : "ID_GUI_OFFLINE");
    iconOnline.GetComponent<ImageUIHelper>().SetSprite(data.IsOnline ? "friend_6" : "friend_7", false);
    // A feature outside these three cases leaves every button exactly as the previous SetData left
    // it.
    switch (feature)
    {
      case EnumFeature.FriendList:
        // In the friend list the gift buttons are enabled only when the data marks a gift as
        // available, and unfriend is always shown. Any action not listed is hidden.
        foreach (var btn in Btns)
        {
          if (btn.Action == EnumFriendAction.ReceiveGift)
          {
            btn.gameObject.SetActive(true);
            btn.btn.interactable = data.IsAvaiableReceive;
          }
          else if (btn.Action == EnumFriendAction.SendGift)
          {
            btn.gameObject.SetActive(true);
            btn.btn.interactable = data.IsAvaiableSend;
          }
          else if (btn.Action == EnumFriendAction.Chat)
          {
            // Chat can be pressed only for an online friend, and its marker shows whether messages
            // are pending.
            btn.btn.interactable = data.IsOnline;
            btn.gameObject.SetActive(true);
            btn.EnableNotify(isHaveChatMessage);
          }
          else if (btn.Action == EnumFriendAction.UnFriend)
          {
            btn.gameObject.SetActive(true);
          }
          else
          {
            btn.gameObject.SetActive(false);
          }
        }
        break;
      case EnumFeature.FriendRequest:
        foreach (var btn in Btns)
        {
          // Request rows show chat, accept and deny. Chat follows the same online and marker rules
          // as in the friend list.
          if (btn.Action == EnumFriendAction.Chat || btn.Action == EnumFriendAction.AcceptRequest || btn.Action == EnumFriendAction.DenyRequest)
          {
            if (btn.Action == EnumFriendAction.Chat)
            {
              btn.btn.interactable = data.IsOnline;
              btn.EnableNotify(isHaveChatMessage);
            }
            btn.gameObject.SetActive(true);
          }
          else
          {
            btn.gameObject.SetActive(false);
          }
        }
        break;
      case EnumFeature.FriendSearch:
        foreach (var btn in Btns)
        {
          // Search results offer only the send-request button.
          if (btn.Action == EnumFriendAction.SendRequest)
          {
            btn.gameObject.SetActive(true);
          }
          else
          {
            btn.gameObject.SetActive(false);
          }
        }
        break;
    }
  }
  #endregion Public methods

  #region Private methods
  /// <summary>
  /// List.Find returns the first button with this action, or null when none matches.
  /// </summary>
  private BCFriendButtonView GetButton(EnumFriendAction action)
  {
    return Btns.Find(x => x.Action == action);
  }

  private void OnClick(BCFriendButtonView btn)
  {
    OnAction?.Invoke(this, btn);
  }
  #endregion Private methods
}
