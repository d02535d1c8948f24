using System;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One milestone drawn by BCEventAutoDrawView: its value, first reward and status; it can be
/// clicked while it is reached and not yet received.
/// </summary>
public class BCEventMileStoneView : MonoBehaviour
{
    public EventMileStoneData Data;
    public Action<BCEventMileStoneView> OnClickAction;
    public Text txtValue;
    public BCItemView Item;
    public GameObject ReceivedGo;
    public Button MileStoneButton;

    private void Awake()
    {
        MileStoneButton.AddClickListener(GetType().Name, () =>
        {
            if (OnClickAction != null)
            {
                OnClickAction(this);
            }
        });
    }

    public void SetData(EventMileStoneData data)
    {
        Data = data;
        name = "MileStone" + data.MileStoneValue;
        txtValue.text = data.MileStoneValue.ToMoneyFormat();
        Item.gameObject.SetActive(data.Reward.Count > 0);
        if (data.Reward.Count > 0)
        {
            Item.SetData(data.Reward[0], true, false, true);
        }
        ReceivedGo.SetActive(data.Status == EnumMilestoneStatus.Received);
        MileStoneButton.interactable = data.Status == EnumMilestoneStatus.Active;
    }
}
