/*
 * Reports its own clicks through OnClickAction, tagged with the friend action it stands for, and
 * carries an optional notification marker that is hidden when the object awakes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BCFriendButtonView : MonoBehaviour
{
  #region public fields
  public Button btn;
  public EnumFriendAction Action;
  public Action<BCFriendButtonView> OnClickAction;
  public Studio.BC.BCNotifyInstance Notify;
  #endregion public fields

  #region Unity methods
  void Awake()
  {
    // The handler reads OnClickAction when the click happens, so owners may assign it after Awake.
    Studio.BC.BCUtils.AddClickListener(btn, GetType().Name, OnClickMe);
    if (Notify != null)
    {
      Notify.EnableCondition(false);
    }
  }

  #endregion Unity methods

  public void EnableNotify(Boolean isEnable)
  {
    if (Notify != null)
    {
      Notify.EnableCondition(isEnable);
    }
  }

  #region Private methods
  private void OnClickMe()
  {
    OnClickAction?.Invoke(this);
  }
  #endregion
}
