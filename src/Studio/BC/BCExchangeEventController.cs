/*
 * Shows an exchange event: how much of the event currency the player holds, and a scrolling list
 * of exchange items. Awake measures the row height from the prefab and registers this object as
 * the scroller's delegate, so it must run before SetData reloads the scroller. SetData reads the
 * currency icon settings and the items from the event's raw details. The scroller then pulls the
 * count, the row size and the bound cells through the delegate methods.
 */
using System;
using System.Collections.Generic;
using Studio;
using Studio.BC;
using WELRALIX.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;
using Utils = Studio.Utils;

namespace Studio.BC
{
    public class BCExchangeEventController : MonoBehaviour, IDynamicScrollerDelegate
    {
        public Text2 CurrencyTxt;
        public ImageUIHelper CurrencyIcon;

        private int _shop_id;
        private string _asset2d;
        
        public DynamicScroller Scroller;
        public BCExchangeEventItemController PrefabItem;

        private float _cellHeight;

        public List<ExChangeEventItemData> ExchangeItemData;
        

        void Awake()
        {
            // Every row takes the prefab's height.
            _cellHeight = PrefabItem.GetComponent<RectTransform>().rect.size.y;
            PrefabItem.gameObject.SetActive(false);
            Scroller.Delegate = this;
            
        }

        public void SetData(EventData eventData)
        {
            var activity_data = Utils.Get<Dictionary<string, object>>(eventData.RawData, "details", true);
            var iconResponse = Utils.Get<Dictionary<string, object>>(activity_data, "icon", true);
            
            _asset2d = Utils.Get<string>(iconResponse, "asset2d", true);
            _shop_id = Utils.Get<int>(iconResponse, "shop_id", true);

            SetIconData();
            
            // The list is reused across calls and cleared, so items from an earlier event do not
            // remain.
            if (ExchangeItemData == null)
            {
                ExchangeItemData = new List<ExChangeEventItemData>();
            }else
            {
                ExchangeItemData.Clear();
            }
            var itemInfoResponses = Utils.Get<List<object>>(activity_data, "items", true);
            // Each entry is cast to a dictionary, so an entry of another type throws
            // InvalidCastException.
            foreach (Dictionary<string, object> itemInfoResponse in itemInfoResponses)
            {
                ExchangeItemData.Add(new ExChangeEventItemData().Parse(itemInfoResponse));
            }
            
            Scroller.ReloadData();
        }
        public void SetIconData()
        {
            // The count comes from the inventory. A currency the player does not hold shows 0 and
            // takes its name from the item config.
            var currencyInventory = BCModel.Api.Player.Inventory.GetItem(EnumItemType.Consumable, _shop_id);
            string currencyName = "";
            int currencyQuantity = 0;
       
            if (currencyInventory != null)
            {
                currencyQuantity = currencyInventory.Quantity;
                currencyName = currencyInventory.LocId;
            }
            else
            {
                var currencyItemData = BCCache.Api.DataConfig.GetItemData(_shop_id, EnumItemType.Consumable);
                currencyName = currencyItemData.LocId;
            }
            CurrencyIcon.SetSprite(_asset2d);

            // The name shown is the localized text for the key built from the item's LocId.
            CurrencyTxt.SetLocalize("ID_GUI_hoa_dao_QUANTITY", new []{LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + currencyName), currencyQuantity.ToString() });
        }

        public int GetCellCount(DynamicScroller scroller)
        {
            return ExchangeItemData.Count;
        }

        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            return _cellHeight;
        }

        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            var cellView = scroller.GetCellView(PrefabItem, dataIndex) as BCExchangeEventItemController;
            // The cell receives this controller along with its item data.
            cellView.SetData(ExchangeItemData[dataIndex], this);
            
            return cellView;
        }

    }
    
}
