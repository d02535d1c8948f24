/*
 * Shows a popup for using an inventory item in a chosen quantity, either in a single-item layout
 * or in a layout that lists possible results in a scroller. Both SetData overloads store the item,
 * rewire the buttons and the slider, and reset the slider to 1, with its maximum capped by the
 * held quantity and a configured limit. The slider is the only source of the quantity: the plus
 * and minus buttons write only the slider value, and its change listener copies that value into
 * the quantity field. Using sends the item id and quantity to the game service, closes the popup
 * and builds a coloured fly-text message from the response.
 */
using UnityEngine;
using UnityEngine.UI;
using Studio.BC;
using WELRALIX.DynamicScroller;
using System.Collections.Generic;

namespace Studio.BC
{
/// <summary>
/// Acts as its own scroller delegate and serves cells from _listItem at one fixed width measured
/// from the prefab.
/// </summary>
public class BCInventoryUseItemView : BaseView, IDynamicScrollerDelegate
{
    [HeaderAttribute("Use Item")]
    public GameObject TopGroup;
    public BCItemView itemView;
    public Text txtItemName;
    public Text txtSL;

    [SpaceAttribute(5)]
    [HeaderAttribute("Use Random Item")]
    public GameObject TopRandomGroup;
    public DynamicScroller Scroller;
    public BCItemView PrefabItem;

    [SpaceAttribute(5)]

    public Slider sliderQuantity;
    public Button btnAdd;
    public Button btnMinus;
    public Button btnUse;
    public Text txtCurrentQuantity;

    /// <summary>
    /// Amount the plus and minus buttons move the slider per click.
    /// </summary>
    [HideInInspector]
    public int step = 1;

    /// <summary>
    /// Refreshed only by OnValueChanged. Unity's Slider raises onValueChanged only when the value
    /// actually changes.
    /// </summary>
    int quantity;
    ItemData Data;
    public void SetData(ItemData data)
    {
        TopGroup.SetActive(true);
        TopRandomGroup.SetActive(false);
        Data = data;

        btnUse.name = "btnUse_" + Data.GetItemName();
        BCUtils.AddClickListener(btnAdd, GetType().Name, OnClickIncrease);
        BCUtils.AddClickListener(btnMinus, GetType().Name, OnClickDecrease);
        BCUtils.AddClickListener(btnUse, GetType().Name, OnClickUse);

        //slider
        sliderQuantity.onValueChanged.RemoveAllListeners();
        // Listeners were cleared just above, so repeated SetData calls leave a single
        // OnValueChanged handler on the slider.
        sliderQuantity.onValueChanged.AddListener(OnValueChanged);
        itemView.SetData(true, data);
        // The localisation key is built from the item's LocId, so LocId 12 reads
        // ID_GUI_ITEM_NAME_12.
        txtItemName.text = LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + data.LocId);
        txtSL.text = LanguageManager.api.GetKey("ID_GUI_ITEM_SL_N", data.Quantity.ToString());
        // The maximum becomes the smaller of the held quantity and MaxBuyQuantity. For example,
        // holding 250 with a limit of 99 gives a range of 1..99.
        sliderQuantity.maxValue = data.Quantity;
        if(sliderQuantity.maxValue > BCConfig.Api.MaxBuyQuantity)
        {
            sliderQuantity.maxValue = BCConfig.Api.MaxBuyQuantity;
        }
        sliderQuantity.minValue = 1;
        // The value is set last, after both bounds, so the slider starts at 1 within the new range
        // and OnValueChanged pushes it into quantity and the label.
        sliderQuantity.value = 1;
    }
    List<ItemData> _listItem;
    float _cellWidth;
    /// <summary>
    /// Results layout: TopGroup is hidden, so itemView and the name and count labels are left
    /// untouched. The possible results are shown in the scroller instead.
    /// </summary>
    public void SetData(ItemData data, List<ItemData> resultData)
    {
        TopGroup.SetActive(false);
        TopRandomGroup.SetActive(true);
        Data = data;

        btnUse.name = "btnUse_" + Data.GetItemName();
        BCUtils.AddClickListener(btnAdd, GetType().Name, OnClickIncrease);
        BCUtils.AddClickListener(btnMinus, GetType().Name, OnClickDecrease);
        BCUtils.AddClickListener(btnUse, GetType().Name, OnClickUse);

        //slider
        sliderQuantity.onValueChanged.RemoveAllListeners();
        sliderQuantity.onValueChanged.AddListener(OnValueChanged);

        sliderQuantity.maxValue = data.Quantity;
        if (sliderQuantity.maxValue > BCConfig.Api.MaxBuyQuantity)
        {
            sliderQuantity.maxValue = BCConfig.Api.MaxBuyQuantity;
        }
        sliderQuantity.minValue = 1;
        sliderQuantity.value = 1;

        //SCROLLER
        if(_listItem == null)
        {
            _listItem = new List<ItemData>();
        }
        else
        {
            _listItem.Clear();
        }
        // Copies the results into the list the delegate methods read. Later changes to the
        // caller's list therefore don't alter the cells. ReloadData then queries GetCellCount and
        // GetCellView.
        _listItem.AddRange(resultData);
        Scroller.ReloadData(true);

    }

    void OnValueChanged(float value)
    {
        // The cast truncates, so a slider value of 3.7 gives 3.
        quantity = (int)value;
        txtCurrentQuantity.text = quantity.ToString();
    }

    /// <summary>
    /// Returns early at the maximum. Otherwise it adds step and clamps: quantity 98, step 5 and max
    /// 99 give 99.
    /// </summary>
    void OnClickIncrease()
    {
        if (quantity >= sliderQuantity.maxValue)
        {
            return;
        }

        int value = quantity + step;
        if (value >= sliderQuantity.maxValue)
        {
            value = (int)sliderQuantity.maxValue;
        }
        sliderQuantity.value = value;
    }

    /// <summary>
    /// Returns early at the minimum. Otherwise it subtracts step and floors at 0. Unity's Slider
    /// then clamps the value to minValue, so quantity 3 with step 5 ends at 1.
    /// </summary>
    void OnClickDecrease()
    {
        if (quantity <= sliderQuantity.minValue)
        {
            return;
        }
        int value = quantity - step;
        if (value <= 0)
        {
            value = 0;
        }
        sliderQuantity.value = value;
    }

    void OnClickUse()
    {
        // The loading indicator is hidden only inside the success callback below.
        BCViewHelper.Api.ShowLoading();
        BCGameService.Api.InventoryUseItem(Data.Id, quantity, Data.ItemType, (response) =>
        {
            BCViewHelper.Api.HideLoading();
            // The popup closes before the message is built, so the message is shown over the
            // underlying screen.
            OnClickClose();
            List<object> paraUse = Utils.Get<List<object>>(response, "loc_param");
            List<object> listReward = Utils.Get<List<object>>(response, "reward");
            // Everything appended below sits inside a yellow rich-text colour tag, which is closed
            // before the final template is applied.
            string buildMessageUse = "<color=yellow>";

            int type = Utils.Get<int>(response, "type");
            // The response's item type picks the feedback. Gun and wing open the equipment unlock
            // view and return without showing fly text.
            switch ((EnumItemSubType)type)
            {
                case EnumItemSubType.Gun:
                case EnumItemSubType.Wing:
                    {
                        Dictionary<string, object> equipData = Utils.Get<Dictionary<string, object>>(response, "equipment_data");
                        int id = Utils.Get<int>(equipData, "id");
                        EQUIPMENT_TYPE equipmentType = (EQUIPMENT_TYPE)Utils.Get<int>(equipData, "type");
                        int exp = Utils.Get<int>(equipData, "exp_value");
                        int expReach = Utils.Get<int>(equipData, "level_total_exp");
                        BCViewHelper.Api.ShowEquipmentUnlockSuccess(id, equipmentType, expReach, true);
                    }
                    // Returning here skips the closing tag and the fly text for equipment items.
                    return;
                default:
                    if (paraUse != null)
                    {
                        // A positive first loc_param selects a type-specific key. For example,
                        // type 7 reads ID_MESSAGE_USE_ITEM_7 and is formatted with that parameter.
                        long para0 = Utils.ToLong(paraUse[0]);
                        if (para0 > 0)
                        {
                            string strItem = "ID_MESSAGE_USE_ITEM_" + type;
                            buildMessageUse += string.Format(LanguageManager.api.GetKey(strItem), paraUse[0]);
                        }

                        if (listReward != null)
                        {
                            // Each reward is appended as quantity followed by name. A comma
                            // separator is added unless the reward is the same object as the
                            // list's last element.
                            foreach (Dictionary<string, object> reward in listReward)
                            {
                                EnumItemType reformationItemGroupType = (EnumItemType)Utils.Get<int>(reward, "itemGroupType");
                                switch (reformationItemGroupType)
                                {
                                    case EnumItemType.Consumable:
                                        // A positive shop_id takes the consumable's name from the
                                        // config cache. Otherwise the branch falls back to the
                                        // type message built from loc_param[0].
                                        int cID = Utils.Get<int>(reward, "shop_id");
                                        if (cID > 0)
                                        {
                                            var item = BCCache.Api.DataConfig.ListConsumable[cID];
                                            if (item != null)
                                            {
                                                // This local shadows the quantity field. The value
                                                // is read as an int and widened to long.
                                                long quantity = Utils.Get<int>(reward, "quantity");
                                                buildMessageUse += quantity + " " + item.Name;
                                                if (reward != listReward[listReward.Count - 1])
                                                {
                                                    buildMessageUse += ", ";
                                                }
                                            }
                                        }
                                        else
                                        {
                                            int itemType = Utils.Get<int>(response, "type");
                                            string strItem = "ID_MESSAGE_USE_ITEM_" + itemType;
                                            buildMessageUse += string.Format(LanguageManager.api.GetKey(strItem), paraUse[0]);
                                            if (reward != listReward[listReward.Count - 1])
                                            {
                                                buildMessageUse += ", ";
                                            }
                                        }
                                        break;
                                    case EnumItemType.SkillItem:
                                        int shopId = Utils.Get<int>(reward, "shop_id");
                                        if (shopId > 0)
                                        {
                                            var item = BCCache.Api.DataConfig.SkillInfos[shopId];
                                            if (item != null)
                                            {
                                                long quantity = Utils.Get<int>(reward, "quantity");
                                                // Skill names are localised through the skill's
                                                // LocId rather than read from the config.
                                                buildMessageUse += quantity + " " + LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + item.LocId);
                                                if (reward != listReward[listReward.Count - 1])
                                                {
                                                    buildMessageUse += ", ";
                                                }
                                            }
                                        }
                                        else
                                        {
                                            int itemType = Utils.Get<int>(response, "type");
                                            string strItem = "ID_MESSAGE_USE_ITEM_" + itemType;
                                            buildMessageUse += string.Format(LanguageManager.api.GetKey(strItem), paraUse[0]);
                                            if (reward != listReward[listReward.Count - 1])
                                            {
                                                buildMessageUse += ", ";
                                            }
                                        }
                                        break;
                                    case EnumItemType.ResourcesGold:
                                    case EnumItemType.ResourcesGem:
                                    case EnumItemType.ResourcesTicket:
                                    case EnumItemType.ResourcesMedal:
                                        {
                                            long quantity = Utils.Get<int>(reward, "quantity");
                                            string asset = Utils.Get<string>(reward, "asset");
                                            // The resource name key is "ID_GUI_" plus the
                                            // uppercased asset, so asset "gem" reads ID_GUI_GEM.
                                            buildMessageUse += quantity + " " + LanguageManager.api.GetKey("ID_GUI_" + asset.ToUpper());
                                            if (reward != listReward[listReward.Count - 1])
                                            {
                                                buildMessageUse += ", ";
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    break;
            }
            buildMessageUse += "</color>";
            // The whole coloured fragment is inserted into the ID_MESSAGE_USE_ITEM template.
            string messageUse = string.Format(LanguageManager.api.GetKey("ID_MESSAGE_USE_ITEM"), buildMessageUse);
            BCViewHelper.Api.ShowFlyText(messageUse, Color.white, 30, 2f);
        });
    }

    public void OnClickClose()
    {
        // Closes the popup by the name under which it is registered with PopupNotify.
        BCViewHelper.Api.PopupNotify.Hide("InventoryUseItemView", false);
    }

    #region IDynamicScrollerDelegate implementation
    public int GetCellCount(DynamicScroller scroller)
    {
        // Counts the list that the results overload of SetData fills.
        return _listItem.Count;
    }
    public float GetCellSize(DynamicScroller scroller, int dataIndex)
    {
        // Every cell gets the same width, taken from the prefab in Awake.
        return _cellWidth;
    }
    public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
    {
        // The scroller supplies a cell instance based on PrefabItem for this index, which is then
        // bound to that index's result item.
        var item = scroller.GetCellView(PrefabItem, dataIndex) as BCItemView;
        item.SetData(_listItem[dataIndex]);
        return item;
    }
    #endregion

    // Use this for initialization
    void Awake()
    {
        // The width is read before the prefab is deactivated, and the delegate is set before any
        // ReloadData call. The template itself stays hidden.
        _cellWidth = PrefabItem.GetComponent<RectTransform>().rect.size.x;
        PrefabItem.gameObject.SetActive(false);
        Scroller.Delegate = this;
    }
}
}
