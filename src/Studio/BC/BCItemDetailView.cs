/*
 * Fills the detail panel for one inventory item and handles its Use button. SetData stores the
 * item for OnClickUse and shows the button only for usable items. It builds the name, quantity and
 * description from localisation keys keyed on the item's LocId. For gun and wing items, the
 * description gets parameters from the skin config matched by the item's EffectValue. OnClickUse
 * branches first on quantity and then on sub-type, either calling the inventory-use service or
 * opening another view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCItemDetailView : MonoBehaviour
    {
        public BCItemView ItemView;
		public Text txtName;
		public Text txtSL;
		public Text txtDesc;
		public Button btnUse;

		private ItemData Data;

        private void Awake()
		{
			// The handler reads Data, so SetData must have run before the first click.
			BCUtils.AddClickListener(btnUse, GetType().Name, OnClickUse);
        }

        public void SetData(ItemData data)
        {
			this.Data = data;

			btnUse.gameObject.SetActive(data.IsUsable);

            ItemView.SetData(data);
			txtName.text = LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + data.LocId);
			txtSL.text = LanguageManager.api.GetKey("ID_GUI_ITEM_SL_N", new[] { data.Quantity.ToString() });

			// The list stays empty when the sub-type is neither gun nor wing, or when no skin
			// config matches, so the description key gets no arguments.
			var param = new List<object>();
			switch (data.SubType)
			{
				case EnumItemSubType.Gun:
					// Gun and wing items are cast to ConsumableItemData, and their EffectValue is
					// the id used to look up the skin.
					var gunItem = (ConsumableItemData)data;
					var gunInfo = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(gunItem.EffectValue);
					if (gunInfo != null)
					{
						param = gunInfo.ParamList;
					}
					
					break;
				case EnumItemSubType.Wing:
					var wingItem = (ConsumableItemData)data;
					var wingInfo = BCCache.Api.DataConfig.Skins.GetWingBaseOnWingID(wingItem.EffectValue);
					{
						if (wingInfo != null)
						{
							param = wingInfo.ParamList;
						}
					}
					

					break;
			}
			
			txtDesc.text = LanguageManager.api.GetKey("ID_GUI_ITEM_DESC_" + data.LocId, param);
		}

		private void OnClickUse()
		{
			// When the quantity is below 1, one unit is sent to the use service with loading
			// shown. On reply, a consumable's EffectValue fills the notice, or 1 if EffectValue is
			// not positive; for example, an EffectValue of 0 shows 1.
			if (Data.Quantity < 1)
			{
				BCViewHelper.Api.ShowLoading();
				BCGameService.Api.InventoryUseItem(Data.Id, 1, Data.ItemType, response =>
				{
					BCViewHelper.Api.HideLoading();
					var consumable = Data as ConsumableItemData;
					if (consumable != null)
					{
						var amount = consumable.EffectValue > 0 ? consumable.EffectValue : 1;
						var mc_notice = LanguageManager.api.GetKey("ID_MESSAGE_USE_ITEM_" + (int)consumable.SubType, new[] { amount.ToString() });
						BCViewHelper.Api.ShowFlyText(mc_notice, Color.white);
					}
				});
				return;
			}

			// The sub-type is read from ItemView.Data, which SetData set to the same item through
			// ItemView.SetData.
			switch (ItemView.Data.SubType)
			{
				case EnumItemSubType.Card:
					// A card is used one unit at a time with an empty reply callback.
					BCGameService.Api.InventoryUseItem(Data.Id, 1, Data.ItemType, response =>
					{

					});
					break;
				case EnumItemSubType.Hoa_dao:
					BCGameController.Api.ShowEvents(EnumEventType.EXCHANGE_EVENT);
					break;
				case EnumItemSubType.Li_xi:
					// The shop config is looked up by ShopId. If the config is missing or its
					// EffectValue has no drop-rate entry, the click does nothing; otherwise the
					// possible rewards go to the use popup.
					var consumableConfig = BCCache.Api.DataConfig.ListConsumable[Data.ShopId];
					if (consumableConfig == null || !BCCache.Api.DataConfig.SuiteDropRateData.ContainsKey(consumableConfig.EffectValue)) return;
					var listResultItem = BCCache.Api.DataConfig.GetSuiteDropRateRewards(consumableConfig.EffectValue);
					BCViewHelper.Api.PopupNotify.Show("InventoryUseItemView", (go) =>
					{
						var view = go.GetComponent<BCInventoryUseItemView>();
						if (view != null)
						{
							view.SetData(Data, listResultItem);
						}
					});
					break;
				default:
					// Every other sub-type opens the use popup with the item alone.
					BCViewHelper.Api.PopupNotify.Show("InventoryUseItemView", (go) =>
					{
						var view = go.GetComponent<BCInventoryUseItemView>();
						if (view != null)
						{
							view.SetData(Data);
						}
					});
					break;
			}
			
		}
	}
}
