/*
 * Renders one daily-login milestone cell: its reward icon, day label, received marker, and two
 * bars toward the next milestone, one for the whole span and one for the days already logged.
 * SetData must run before clicks do anything, because it stores the data and the parent view that
 * OnClickItem hands the claim to. The parent's callback then sets the received marker and, on
 * success, clears the highlight and returns the pooled effect that SetData attached to Active
 * days.
 */
using System;
using Studio;
using Studio.BC;
using WELRALIX.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

public class BCDailyLoginItem : DynamicScrollerCellView
{
    public BCItemView Item;
    public BCEventLoginLine Line;
    public BCEventLoginLine CompleteLine;
    public Text2 ItemText;

    public GameObject isReceiptGameObject;

    public void SetData(DailyLoginData data, BCDailyLoginView dailyLoginView)
    {
        Data = data;
        DailyLoginView = dailyLoginView;
        
        // The first reward always fills the icon, so Reward must hold at least one entry.
        Item.SetData(true, data.BaseData.Reward[0], true);
        
        _itemButton = Item.GetComponent<UnityEngine.UI.Button>();
        if (_itemButton != null)
        {
            _itemButton.name = Item.Data.GetItemName();
            _itemButton.AddClickListener(this.GetType().Name, OnClickItem);
        }

        // With several rewards the icon is switched to a key built from the reward count, capped
        // at 6: 3 rewards give "ruong_3" and 9 rewards give "ruong_6".
        if (data.BaseData.Reward.Count > 1)
        {
            if (data.BaseData.Reward.Count < 7)
            {
                Item.SetData("ruong_" + data.BaseData.Reward.Count);
            }
            else
            {
                Item.SetData("ruong_" + 6);
            }
        }
         
        //line length
      
        
        if (data.NextDayReceipt > 0)
        {
            // The bar spans the days up to the next milestone, in the same units per day that the
            // parent uses to place cells: milestone 3, next 7 and 100 per day give 400. The last
            // milestone has NextDayReceipt 0 and gets no bar.
            Line.SetLineLength(
                (data.NextDayReceipt-data.BaseData.MileStoneValue)
                * data.LineLengthPerDay);
        }
        else
        {
            Line.SetLineLength(0);
        }

        // DayReceiptPernalty carries the total login days, and the completed bar is clamped
        // between this milestone and the next. With milestone 3 and next 7, 5 days logged give
        // 200, 9 days give 400 and 2 days give 0.
        if (data.DayReceiptPernalty > 0)
        {
            if (data.DayReceiptPernalty >= data.BaseData.MileStoneValue)
            {
                if (data.DayReceiptPernalty >= data.NextDayReceipt)
                {
                    var filledDays = data.NextDayReceipt - data.BaseData.MileStoneValue;
                    if (filledDays > 0)
                    {
                        CompleteLine.SetLineLength(filledDays * data.LineLengthPerDay);
                    }
                    else
                    {
                        CompleteLine.SetLineLength(0);
                    }
                 
                }
                else
                {
                    var filledDays = data.DayReceiptPernalty - data.BaseData.MileStoneValue;
                    if (filledDays > 0)
                    {
                        CompleteLine.SetLineLength(filledDays * data.LineLengthPerDay);
                    }
                    else
                    {
                        CompleteLine.SetLineLength(0);
                    }
                    
                }    
            }
            else
            {
                CompleteLine.SetLineLength(0);
            }
           
        }
        else
        {
            CompleteLine.SetLineLength(0);
        }

        isReceiptGameObject.SetActive(data.BaseData.Status == EnumMilestoneStatus.Received);

        ItemText.SetLocalize("ID_GUI_DAY_N", new []{data.BaseData.MileStoneValue.ToString()});

        // A recycled cell first gives back the effect and selection of the day it showed before.
        var oldFx = Item.transform.Find("gift_new");
        if (oldFx != null) BCObjectPool.Api.PushEffect("gift_new", oldFx.gameObject);
        Item.EnableSelected(false);

        // Only an Active day, reached but not claimed, gets the highlight and the effect.
        if (Data.BaseData.Status == EnumMilestoneStatus.Active)
        {
            BCObjectPool.Api.GetEffectAsync("gift_new", (fxGo) =>
            {
                // The name lets the later Find calls locate this effect so it can be returned to
                // the pool.
                fxGo.name = "gift_new";
                fxGo.transform.SetParent(Item.transform, false);
                fxGo.transform.localPosition = Vector3.zero;
     
                fxGo.SetActive(true);
            });
            Item.EnableSelected(true);
        }
    }

    private Button _itemButton;
    /// <summary>
    /// SetData assigns this and the view; until then OnClickItem does nothing because the view is
    /// null.
    /// </summary>
    private DailyLoginData Data;
    private BCDailyLoginView DailyLoginView;
    public void OnClickItem()
    {
        if (DailyLoginView != null)
        {
            // The view performs the claim. Its callback reports whether the claim succeeded, and
            // the callback updates only this cell's marker and highlight.
            DailyLoginView.OnClickItem(Data,isReceipt =>
            {
                isReceiptGameObject.SetActive(isReceipt);
                if (isReceipt)
                {
                    Item.EnableSelected(false);
                    var fx = Item.transform.Find("gift_new");
                    if (fx != null)
                    {
                        BCObjectPool.Api.PushEffect("gift_new", fx.gameObject);
                    }
                }
            });   
        }
    }
}
