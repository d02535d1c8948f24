/*
 * Hosts the event popup: one tab per visible event and one content panel per kind of event.
 * SetData stores the event list and may preset a tab. When the opening transition completes, the
 * tabs are redrawn from a reusable pool and one is selected, which runs OnClickTab. OnClickTab
 * hides every panel, marks the chosen tab and routes on the event type; most branches fetch the
 * event detail from the game service and pass it to the matching panel in the callback. Milestone
 * clicks in the draw panel come back to OnClickMileStone, and disabling the view clears the event
 * notification when no tab still shows one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Studio;
using Studio.BC;
using UnityEngine;

public class BCEventView : BaseView
{
    public Text2 txtEventDate;
    public RectTransform Container;
    public BCEventTabView prefabTab;
    public BCChargeView Charge;
    public RectTransform rectLight;
    public BCEventAutoDrawView DrawView;
    public GameObject btnCharge;
    public BCDailyLoginView DailyLogin;
    public GameObject EventLogin;
    public BCWeeklyEventView WeeklyEvent;
    public BCFirstChargeView FirstCharge;
    public BCFishPointView FishPoint;
    public BCTopBossDamageController TopBossDamage;
    public BCExchangeEventController ExchangeItem;
    public BCEventTutorial TutorialEvent;
    /// <summary>
    /// Remembers the chosen tab across closing and reopening; SetData can also preset it by event
    /// type.
    /// </summary>
    private BCEventTabView _selectedTab;
    
    private List<BCEventTabView> _tabs;
    private List<BCEventTabView> tabs
    {
        get
        {
            if (_tabs == null)
            {
                _tabs = new List<BCEventTabView>();
            }
            return _tabs;
        }
    }
    
    private List<EventData> _eventData;
    private List<EventData> eventData
    {
        get
        {
            if (_eventData == null)
            {
                _eventData = new List<EventData>();
            }
            return _eventData;
        }
    }
    
    private EventData currentEvent;
    /// <summary>
    /// A single pooled effect, reused for every claim and moved onto the milestone just claimed.
    /// OnEnable and OnClickTab hide it.
    /// </summary>
    private GameObject fxRecieveReward;

    /// <summary>
    /// The date text, draw panel and charge button stay hidden while the view opens.
    /// OnTransitionInComplete shows the first two, and OnClickTab decides the charge button.
    /// </summary>
    private void OnEnable()
    {
        if (fxRecieveReward != null)
        {
            fxRecieveReward.gameObject.SetActive(false);
        }

        txtEventDate.gameObject.SetActive(false);
        DrawView.gameObject.SetActive(false);
        btnCharge.gameObject.SetActive(false);
    }

    public override void OnTransitionInComplete()
    {
        base.OnTransitionInComplete();
        
        txtEventDate.gameObject.SetActive(true);
        DrawView.gameObject.SetActive(true);
        
        // The type is captured before the tabs are hidden and rebound below, because the same tab
        // objects may be reused for other events.
        int? selectedType = _selectedTab != null ? _selectedTab.Type : (int?)null;
        foreach (var item in tabs)
        {
            // Hidden tabs form the free pool that the loop below draws from, so the tab list only
            // ever grows.
            item.gameObject.SetActive(false);
        }
        //draw tab
        foreach (var itemData in eventData)
        {
            if (itemData.IsHide == true)
            {
                continue;
            }
            var tabView = tabs.Find(x => x.gameObject.activeSelf == false);
            if (tabView == null)
            {
                // The prefab is kept inactive, so the clone starts inactive and is activated
                // below.
                tabView = Instantiate(prefabTab);
                tabView.transform.SetParent(Container, false);
                tabs.Add(tabView);
            }
            tabView.gameObject.SetActive(true);
            tabView.SetData(itemData);
            tabView.OnClickAction = OnClickTab;
            tabView.EnableSelected(false);
        }

        // Reopening keeps the tab of the previously chosen event; otherwise the first pooled tab is
        // selected. That may be an inactive tab when every event is hidden.
        _selectedTab = tabs.Find(x => x.gameObject.activeSelf && x.Type == selectedType);
        if (_selectedTab != null)
        {
            OnClickTab(_selectedTab);
        }
        else if (tabs.Count > 0)
        {
            OnClickTab(tabs[0]);
        }
      
    }
    private void OnDisable()
    {
        //reset time newnotify
        var hasNotify = tabs.Any(x => x.NotifyGo.activeSelf == true);
        if (hasNotify == false)
        {
            BCNotifyController.Api.DoneNotify(EnumNotifyType.Event);
        }
    }
    private void Awake()
    {
        // The prefab serves only as the template for new tabs, so it is kept hidden.
        prefabTab.gameObject.SetActive(false);
        DrawView.OnClickAction = OnClickMileStone;
    }

    /// <summary>
    /// Only the event list is replaced here; the tabs are redrawn when the transition completes.
    /// The preset searches the tabs left from an earlier opening. On a first opening it finds
    /// nothing and the first tab is chosen, and a type with no tab also clears the earlier choice.
    /// With NONE, the earlier choice stays.
    /// </summary>
    public void SetData(List<EventData> events, EnumEventType showEventType = EnumEventType.NONE)
    {
        eventData.Clear();
        eventData.AddRange(events);
        if (showEventType != EnumEventType.NONE)
        {
            _selectedTab = tabs.Find(x => x.Type == (int) showEventType);
        }
    }
    
    /// <summary>
    /// DrawView and the charge button are not touched here; OnClickTab sets the charge button
    /// itself.
    /// </summary>
    private void HideAllEvent()
    {
        WeeklyEvent.gameObject.SetActive(false);
        DailyLogin.gameObject.SetActive(false);
        EventLogin.SetActive(false);
        txtEventDate.gameObject.SetActive(false);
        FirstCharge.gameObject.SetActive(false);
        FishPoint.gameObject.SetActive(false);
        TopBossDamage.gameObject.SetActive(false);
        ExchangeItem.gameObject.SetActive(false);
        TutorialEvent.gameObject.SetActive(false);
    }
    private void OnClickTab(BCEventTabView tab)
    {
        HideAllEvent();
        if (fxRecieveReward != null)
        {
            fxRecieveReward.gameObject.SetActive(false);
        }
        
        // Deselect all
        foreach (var item in tabs)
        {
            item.EnableSelected(false);
        }

        tab.EnableSelected(true);
        btnCharge.gameObject.SetActive(false);

        // The tab is cached before the event lookup. It therefore stays selected even when no
        // event has its type, in which case every panel stays hidden.
        var type = tab.Type;
        //cache last tab
        _selectedTab = tab;
        
        var foundEvt = eventData.Find(x => x.EventType == type);
        if (foundEvt == null)
        {
            return;
        }

        var eventType = foundEvt.EventType;
        
        // The weekly, first-charge and fish-point branches fetch their detail first. In the
        // callback they look the event up again by type before passing it on.
        if (eventType == (int)EnumEventType.WEEKLY_EVENT)
        {
            WeeklyEvent.gameObject.SetActive(true);
            txtEventDate.gameObject.SetActive(true);
            string[] arg = {foundEvt.StartDate.Time, foundEvt.StartDate.Date, foundEvt.EndDate.Time, foundEvt.EndDate.Date };
            txtEventDate.SetLocalize("ID_GUI_EVENT_DATE_TITLE", arg);
            BCGameService.Api.GetEventDetail((int) EnumEventType.WEEKLY_EVENT, response =>
            {
                BCViewHelper.Api.HideLoading();
                var evtData = eventData.Find(x => x.EventType == (int) EnumEventType.WEEKLY_EVENT);
                WeeklyEvent.SetData(evtData, response, tab, this.transform);
            });
        }
        else if (eventType == (int)EnumEventType.FIRST_CHARGE)
        {
            FirstCharge.gameObject.SetActive(true);
            BCGameService.Api.GetEventDetail((int) EnumEventType.FIRST_CHARGE, response =>
            {
                BCViewHelper.Api.HideLoading();
                
                var evtData = eventData.Find(x => x.EventType == (int) EnumEventType.FIRST_CHARGE);
                FirstCharge.SetData(this, evtData, response, tab);
            });
        }
        else if (eventType == (int) EnumEventType.FISH_POINT)
        {
            FishPoint.gameObject.SetActive(true);
            BCGameService.Api.GetEventDetail((int) EnumEventType.FISH_POINT, response =>
            {
                BCViewHelper.Api.HideLoading();
                
                var evtData = eventData.Find(x => x.EventType == (int) EnumEventType.FISH_POINT);
                FishPoint.SetData(evtData, response, tab, this);
            });
        }
        else if (eventType == (int)EnumEventType.TOP_BOSS_REWARD)
        {
            // These two panels are filled from the event already held, with no request.
            TopBossDamage.gameObject.SetActive(true);
            BCViewHelper.Api.HideLoading();
            TopBossDamage.SetData(foundEvt);
        }
        else if (eventType == (int) EnumEventType.EXCHANGE_COIN_FOR_HOA_DAO)
        {
            ExchangeItem.gameObject.SetActive(true);
            BCViewHelper.Api.HideLoading();
            ExchangeItem.SetData(foundEvt);
        }
        else if (eventType == (int) EnumEventType.NONE)
        {
            // An event of type NONE passes its raw data to the tutorial panel.
            TutorialEvent.gameObject.SetActive(true);
            TutorialEvent.SetData(foundEvt.RawData);
        }
        else
        {
            // Hien tai co cac Event First Login, Event Login, Event Charge
            // trong truong hop data chua got ve => call api GetEventDetail
            if (foundEvt.IsUpdatedData == false)
            {
                // Without detail data, the detail is fetched and merged into the event, and
                // OnClickTab then runs again for the same tab. Returning here keeps the panels
                // from being drawn before that data arrives.
                BCViewHelper.Api.ShowLoading();
                BCGameService.Api.GetEventDetail(foundEvt.EventType, response =>
                {
                    foundEvt.Update(response);
                    BCViewHelper.Api.HideLoading();
                    OnClickTab(tab);
                });
                return;
            }
            EventLogin.SetActive(true);

            //received data
            currentEvent = foundEvt;

            string[] arg = {foundEvt.StartDate.Time, foundEvt.StartDate.Date, foundEvt.EndDate.Time, foundEvt.EndDate.Date };
            txtEventDate.SetLocalize("ID_GUI_EVENT_DATE_TITLE", arg);
            DrawView.SetData(foundEvt, tab);
            // The charge button appears only for charge events.
            btnCharge.gameObject.SetActive(foundEvt.EventType == (int) EnumEventType.CHARGE);

            // For Ngay dang nhap
          
            if (foundEvt.EventId == (int) EnumEvent.DAILY_LOGIN)
            {
                // This branch is chosen by EventId, but the detail request and the event passed on
                // are found by the DAILY_LOGIN event type. The daily-login panel is shown on top
                // of the login panel and filled once the response arrives.
                BCViewHelper.Api.ShowLoading();
                DailyLogin.gameObject.SetActive(true);
                var dailyData = eventData.Find(x => x.EventType == (int) EnumEventType.DAILY_LOGIN);
                BCGameService.Api.GetEventDetail((int) EnumEventType.DAILY_LOGIN, response =>
                {
                    BCViewHelper.Api.HideLoading();
                    DailyLogin.SetData(dailyData, response);
                }); 
            }
            else //for login, charging
            {
                txtEventDate.gameObject.SetActive(true);
            }
        }

        
    }

    public void OnClickClose()
    {
        BCViewHelper.Api.Popup.Hide("EventView", false, false);
    }
    public override void OnBackFunction()
    {
        // The back action runs the base handling and then closes the popup.
        base.OnBackFunction();
        OnClickClose();
    }

    

    public void OnClickCharge()
    {
        // This view closes first, and then the gem purchase popup opens set to the Gold charge
        // unit.
        OnBackFunction();
        BCViewHelper.Api.PopupNotify.Show("GemView", go =>
        {
            gemiapview gemIAPView = go.GetComponent<gemiapview>();
            if (gemIAPView != null)
            {
                gemIAPView.Init((int)EnumChargeUnit.Gold, null);
            }
        }, true, null, true);
    }

    /// <summary>
    /// The reward popup claims through the event that holds the clicked milestone, whichever panel
    /// drew it. The response is not checked for an error code here, so any reply marks the milestone
    /// as Received.
    /// </summary>
    public void OnClickMileStone(BCEventMileStoneView view)
    {
      
        BCViewHelper.Api.PopupNotify.Show("EventRewardView", go =>
        {
            var rewardView = go.GetComponent<BCEventRewardView>();
            if (rewardView != null)
            {
                rewardView.SetData(view.Data);
                rewardView.OnClickReceiveAction = () =>
                {
                    BCViewHelper.Api.ShowLoading();
                    // The claim uses the type of whichever event lists this milestone among its
                    // MileStones.
                    BCGameService.Api.ReceiveEventReward(
                        eventData.Find(x => x.MileStones.Contains(view.Data)).EventType, 
                        view.Data.EventDetailId,
                        (response) =>
                        {
                            // Setting the status and binding the view again lets the milestone
                            // redraw as received right away.
                            view.Data.Status = EnumMilestoneStatus.Received;
                            view.SetData(view.Data);

                                                        
                            #region FX fish in reward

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
                            
                            // The first claim loads the effect from the pool asynchronously and
                            // keeps it. Later claims move the kept effect to the new milestone.
                            if (fxRecieveReward == null)
                            {
                                BCObjectPool.Api.GetEffectAsync("gift_open", goFx =>
                                {
                                    fxRecieveReward = goFx;
                                    fxRecieveReward.transform.SetParent(view.transform);
                                    fxRecieveReward.transform.localPosition = Vector3.zero;
                                    fxRecieveReward.gameObject.SetActive(true);
                                });   
                            }
                            else
                            {
                                fxRecieveReward.transform.SetParent(view.transform);
                                fxRecieveReward.transform.localPosition = Vector3.zero;
                                fxRecieveReward.gameObject.SetActive(true);
                            }
                            
                            // The popup closes and the loading indicator hides only after the
                            // reply arrives.
                            rewardView.OnClickClose();
                            BCViewHelper.Api.HideLoading();
                        });
                };
            }
        }, true, null, true);
    }
    
}
