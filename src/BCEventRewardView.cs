/*
 * Reward popup for one milestone. SetData stores the milestone's reward list, enables Receive only
 * for Active status, then reloads the DynamicScroller. The scroller calls back this class's
 * delegate methods for the count, the size and a filled item cell per reward. Receive only raises
 * OnClickReceiveAction and does not close the popup.
 */
using System;
using System.Collections.Generic;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;
using WELRALIX.DynamicScroller;

/// <summary>
/// Popup ("EventRewardView") listing the rewards of a milestone; OnClickReceiveAction claims them.
/// </summary>
public class BCEventRewardView : MonoBehaviour, IDynamicScrollerDelegate
{
    public Action OnClickReceiveAction;
    public DynamicScroller Scroller;
    public BCItemView PrefabItem;
    public Button ReceiveButton;
    public Button CloseButton;

    private List<ItemData> _rewards = new List<ItemData>();

    private void Awake()
    {
        // The prefab stays in the scene only as a template for cells, so it is hidden.
        PrefabItem.gameObject.SetActive(false);
        Scroller.Delegate = this;
        ReceiveButton.AddClickListener(GetType().Name, () =>
        {
            if (OnClickReceiveAction != null)
            {
                OnClickReceiveAction();
            }
        });
        CloseButton.AddClickListener(GetType().Name, OnClickClose);
    }

    /// <summary>
    /// The receive button works only while the milestone is reached and not yet received.
    /// </summary>
    public void SetData(EventMileStoneData data)
    {
        // The milestone's own list is kept, so the cells show it as it stands at reload.
        _rewards = data.Reward;
        ReceiveButton.interactable = data.Status == EnumMilestoneStatus.Active;
        Scroller.ReloadData(true);
    }

    public void OnClickClose()
    {
        BCViewHelper.Api.PopupNotify.Hide("EventRewardView");
    }

    public int GetCellCount(DynamicScroller scroller)
    {
        return _rewards.Count;
    }

    public float GetCellSize(DynamicScroller scroller, int dataIndex)
    {
        // Every cell takes the prefab's width, so the rewards lay out along x at one fixed size.
        return PrefabItem.GetComponent<RectTransform>().rect.size.x;
    }

    public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
    {
        var cell = scroller.GetCellView(PrefabItem, dataIndex) as BCItemView;
        cell.SetData(_rewards[dataIndex], true, false, true);
        return cell;
    }
}
