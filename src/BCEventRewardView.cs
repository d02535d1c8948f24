using System;
using UnityEngine;
using WELRALIX.DynamicScroller;

/// <summary>
/// Popup ("EventRewardView") listing the rewards of a milestone; OnClickReceiveAction claims them.
/// </summary>
public class BCEventRewardView : MonoBehaviour
{
    public Action OnClickReceiveAction;
    public DynamicScroller Scroller;

    public void SetData(EventMileStoneData data)
    {
        // TODO: popups
    }

    public void OnClickClose()
    {
        BCViewHelper.Api.PopupNotify.Hide("EventRewardView");
    }
}
