/*
 * Shows one friend's nick on a chat tab, swaps its background sprite between selected and
 * unselected, toggles an optional notification marker, and passes itself to the owner's callbacks
 * on click and on close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Studio.BC;

public class BCChatTabView : MonoBehaviour
{
  #region Public fields

  public ImageUIHelper BG;
  public Text txtName;
  public BCNotifyInstance Notify;
  public Action<BCChatTabView> OnClickAction;
  public Action<BCChatTabView> OnClickCloseAction;

  #endregion Public fields

  #region Public properties

  [HideInInspector]
  public FriendCellData Data;

  #endregion Public properties

  public void SetData(FriendCellData data)
  {
    Data = data;
    // Each newly bound friend starts unselected, so the owner must call EnableSelected(true)
    // afterwards to highlight the tab.
    EnableSelected(false);
    txtName.text = data.Nick;
  }

  public void OnClickMe()
  {
    OnClickAction?.Invoke(this);
  }

  public void OnClickClose()
  {
    OnClickCloseAction?.Invoke(this);
  }


  public void EnableSelected(Boolean isEnable)
  {
    BG.SetSprite(isEnable ? "friend_9" : "friend_8", false);
  }

  /// <summary>
  /// Notify is optional; without one this does nothing.
  /// </summary>
  public void EnableNotify(Boolean isEnable)
  {
    if (Notify != null)
    {
      Notify.EnableCondition(isEnable);
    }
  }
}
