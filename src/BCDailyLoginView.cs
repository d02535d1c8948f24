/*
 * Lays out an event's daily-login milestones as cells along a horizontal strip and handles
 * claiming their rewards. SetData reads the server response and wraps each milestone in a
 * DailyLoginData holding the next milestone day, the total login days and a status. It then
 * instantiates one cell per milestone, at an x offset proportional to that milestone's day
 * distance from the first, and sizes the scroll content. Cells call back into OnClickItem, which
 * claims either through a reward popup or directly and reports success or failure to the cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Studio;
using Studio.BC;
using WELRALIX.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;
using Utils = Studio.Utils;

public class BCDailyLoginView : BaseView
{
    public BCDailyLoginItem PrefabItem;
    public Transform ItemContent;
    public RectTransform ItemRectContent;
    public Button HelpButton;
    public int CurrentReceiptID;
    public int TotalLoginDay;
    public List<int> ListReceiptItemID;

    private List<DailyLoginData> _loginData;
    public List<DailyLoginData> LoginData
    {
        get
        {
            if (_loginData == null)
            {
                _loginData = new List<DailyLoginData>();
            }
            return _loginData;
        }
    }
    public float Linelength;
    //Config first Day for each item
    public int FirstDay;
    public int LastDay;
    protected override void OnDisable()
    {
        base.OnDisable();
        // Hiding the content on disable keeps stale cells out of view until SetData rebuilds them
        // and shows the content again.
        ItemContent.gameObject.SetActive(false);
    }

    protected override void Awake()
    {
        base.Awake();
        HelpButton.AddClickListener(this.GetType().Name, OnHelpButtonClick);
    }

    public void SetData(EventData eventData, Dictionary<string, object> dataResponse)
    {
       
        // One day equals 100 units. The same value places the cells and is passed to each cell as
        // its bar length per day.
        Linelength = 100;
        CurrentReceiptID = Utils.Get<int>(dataResponse, "current", true);
        TotalLoginDay = Utils.Get<int>(dataResponse, "day_count", true);
        List<object> listReceiptItemID = Utils.Get<List<System.Object>>(dataResponse, "details", true);
        ListReceiptItemID = new List<int>();
        // Each element is unboxed to int, so an element that is not a boxed int throws
        // InvalidCastException.
        foreach (int itemID in listReceiptItemID)
            {
                ListReceiptItemID.Add(itemID);
            }
        // The data list and the content's children are cleared, so each call rebuilds the strip
        // from scratch.
        LoginData.Clear();
        Utils.ClearAllChild(ItemContent);
        for (int i = 0; i < eventData.MileStones.Count; i++)
        {
            DailyLoginData itemLoginData = new DailyLoginData().Parse(eventData.MileStones[i]);
            // Every milestone but the last gets the next milestone's day and the total login days,
            // which its cell turns into bars. The last one gets zeros, so it draws no bars, and
            // its day becomes LastDay.
            if (i < (eventData.MileStones.Count - 1))
            {
                itemLoginData.NextDayReceipt = eventData.MileStones[i + 1].MileStoneValue;
                itemLoginData.DayReceiptPernalty = TotalLoginDay;
            }

               else
            {
                LastDay = eventData.MileStones[i].MileStoneValue;
                itemLoginData.NextDayReceipt = 0;
                itemLoginData.DayReceiptPernalty = 0;
            }
           
            if (i == 0)
            {
                // FirstDay is set in the first iteration before that cell's position is computed
                // below, so the first cell lands at x = 0.
                FirstDay = itemLoginData.BaseData.MileStoneValue;
            }
            
            if (ListReceiptItemID != null)
            {
                // Status is Received when the milestone's detail id is listed in details,
                // otherwise Active once the login count reaches its day, otherwise None. With
                // day_count 5 and nothing received, milestone 3 is Active and milestone 7 is None.
                if ((ListReceiptItemID.Count > 0) && ListReceiptItemID.Contains(itemLoginData.BaseData.EventDetailId))
                {
                    itemLoginData.BaseData.Status = EnumMilestoneStatus.Received;
                } else if (TotalLoginDay >= itemLoginData.BaseData.MileStoneValue)
                {
                    itemLoginData.BaseData.Status = EnumMilestoneStatus.Active;
                } else {
                    itemLoginData.BaseData.Status = EnumMilestoneStatus.None;
                }
                    
            }
         
            itemLoginData.LineLengthPerDay = Linelength;
            
            LoginData.Add(itemLoginData);
            BCDailyLoginItem itemView = Instantiate<BCDailyLoginItem>(PrefabItem, ItemContent);
            itemView.gameObject.SetActive(true);
            // Milestones on days 1, 3 and 7 land at x = 0, 200 and 600.
            itemView.transform.localPosition = new Vector3(Linelength * (itemLoginData.BaseData.MileStoneValue - FirstDay) , 0, 0);
            itemView.SetData(itemLoginData, this);
        }

        // Content width is the day span in units, minus this view's own width, plus one cell
        // width; the height is fixed at 100. Days 1 to 7 with a 500 wide view and a 120 wide cell
        // give 600 - 500 + 120 = 220.
        if (this.ItemRectContent.sizeDelta.x != ((LastDay - FirstDay) * Linelength) - base.gameObject.GetComponent<RectTransform>().sizeDelta.x + PrefabItem.gameObject.GetComponent<RectTransform>().sizeDelta.x)
        {
            this.ItemRectContent.sizeDelta = new Vector2(((LastDay - FirstDay) * Linelength) - base.gameObject.GetComponent<RectTransform>().sizeDelta.x + PrefabItem.gameObject.GetComponent<RectTransform>().sizeDelta.x, 100);
        }
        // The scroll position returns to the start after each rebuild.
        ItemRectContent.anchoredPosition = new Vector2(0, 0);
        
        ItemContent.gameObject.SetActive(true);
        
        OnPreloadComplete();
    }

    /// <summary>
    /// Called by a cell with its data and a callback. The outcome travels back only through that
    /// callback; this method does not change the milestone's Status.
    /// </summary>
    public void OnClickItem(DailyLoginData itemLoginData, Action<bool> onCompleteAction)
    {
        // Several rewards are first listed in the reward popup and claimed from its receive
        // button. A single reward is claimed at once, without a popup.
        if (itemLoginData.BaseData.Reward.Count > 1)
        {
            BCViewHelper.Api.PopupNotify.Show("EventRewardView", go =>
            {
                var rewardView = go.GetComponent<BCEventRewardView>();
                if (rewardView != null)
                {
                    
                    rewardView.SetData(itemLoginData.BaseData);
                    rewardView.OnClickReceiveAction = () =>
                    {
                        BCViewHelper.Api.ShowLoading();
                        BCGameService.Api.ReceiveEventReward(
                            (int) EnumEventType.DAILY_LOGIN, 
                            itemLoginData.BaseData.EventDetailId,
                            (response) =>
                            {
                                var status = Utils.Get<int>(response, "ec", true);
                                // An ec of 0 means success. Any other code shows the localized es
                                // message and reports false, and the popup closes in both cases.
                                if (status == 0)
                                {
                                    onCompleteAction.Invoke(true);
                                    
                                    #region FX fish in reward

                                    // For each visible reward cell, a pooled delivery effect is
                                    // parented under this view, starts at the icon and is aimed at
                                    // the player's avatar.
                                    if (BCGameController.Api != null && BCGameController.Api.CentralView != null)
                                    {
                                        foreach (var cell in rewardView.Scroller.ActiveCells)
                                        {
                                            BCObjectPool.Api.GetEffectAsync("FishItemDelivery", (goDelivery) =>
                                            {
                                                var iconItem = cell as BCItemView;
                                                goDelivery.transform.SetParent(transform);
                                                var itemDeliveryView = goDelivery.GetComponent<BCSpecialFishItemDeliveryView>();
                                                itemDeliveryView.transform.position = iconItem.transform.position;
                                                goDelivery.SetActive(true);
                                                itemDeliveryView.Init(iconItem.Data, BCGameController.Api.CentralView.PlayerInfo.Avatar.transform.position, true, true);
                                            });
                                        }
                                    }
                                    #endregion
                                    
                                    rewardView.OnClickClose();
                                }
                                else
                                {
                                    onCompleteAction.Invoke(false);
                                    var message = Utils.Get<string>(response, "es", true);
                                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(message));
                                    
                                    rewardView.OnClickClose();
                                }
                                BCViewHelper.Api.HideLoading();
                            });
                    };
                }
            }, true, null, true);   
        }
        else
        {
            BCGameService.Api.ReceiveEventReward(
                (int) EnumEventType.DAILY_LOGIN, 
                itemLoginData.BaseData.EventDetailId,
                (response) =>
                {
                    var status = Utils.Get<int>(response, "ec", true);
                    if (status == 0)
                    {
                        onCompleteAction.Invoke(true);
                    }
                    else
                    {
                        onCompleteAction.Invoke(false);
                        var message = Utils.Get<string>(response, "es", true);
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(message));
                    }
                    BCViewHelper.Api.HideLoading();
                });
        }
    
    }

    public void OnHelpButtonClick()
    {
        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_EVENT_DAILY_LOGIN_HELP"));
    }
}

public class DailyLoginData
{
    public EventMileStoneData BaseData;
    /// <summary>
    /// The day of the following milestone, or 0 for the last one.
    /// </summary>
    public int NextDayReceipt;
    /// <summary>
    /// The total login days for every milestone but the last, and 0 for the last.
    /// </summary>
    public int DayReceiptPernalty;
    public float LineLengthPerDay;

    /// <summary>
    /// Returns the same instance so it can be created and filled in one expression.
    /// </summary>
    public DailyLoginData Parse(EventMileStoneData data)
    {
        BaseData = data;
        return this;
    }
}
