/*
 * Shows a popup with the icon, name, description and quantity of one item; BCItemView opens it
 * when it has no click handler. Items build their text keys from LocId, while currency resources
 * build them from the upper-cased Asset. The close button hides the "ItemDetail" popup.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
	public class BCOnClickItemDetailView : MonoBehaviour
	{
		public Button CloseButton;
		public BCItemView Item;
		public Text Name;
		public Text2 Quantity;
		public Text Desc;

		public void Start()
		{
			BCUtils.AddClickListener(CloseButton, GetType().Name, OnCloseButtonClick);
		}

		public void SetData(ItemData data)
		{
			switch (data.ItemType)
			{
				case EnumItemType.None:
				case EnumItemType.Consumable:
				case EnumItemType.SkillItem:
					Name.text = LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + data.LocId);
					// A LocId containing "gun" takes its description parameters from the first gun
					// skin whose Asset equals that LocId; wings are matched the same way by
					// Asset2d.
					if (data.LocId.Contains("gun"))
					{
						var gunInfo = BCCache.Api.DataConfig.Skins.Guns.First(x => x.Value.Asset == data.LocId).Value;
						Desc.text = LanguageManager.api.GetKey("ID_GUI_ITEM_DESC_" + data.LocId, gunInfo.ParamList);
					}
					else if (data.LocId.Contains("wing"))
					{
						var wingInfo = BCCache.Api.DataConfig.Skins.Wings.First(x => x.Value.Asset2d == data.LocId).Value;
						Desc.text = LanguageManager.api.GetKey("ID_GUI_ITEM_DESC_" + data.LocId, wingInfo.ParamList);
					}
					else
					{
						Desc.text = LanguageManager.api.GetKey("ID_GUI_ITEM_DESC_" + data.LocId);
					}
				
					break;

				case EnumItemType.ResourcesGold:
				case EnumItemType.ResourcesGem:
                case EnumItemType.ResourcesTicket:
                case EnumItemType.ResourcesMedal:
				case EnumItemType.ResourcesCharm:
					// For example, an Asset of "h_icon_1" gives the key "ID_GUI_H_ICON_1".
					Name.text = LanguageManager.api.GetKey("ID_GUI_" + data.Asset.ToUpper());
					Desc.text = LanguageManager.api.GetKey("ID_GUI_DESC_" + data.Asset.ToUpper());
					break;
			}
			
			// The icon is shown with clicks disabled, so tapping it inside the popup does nothing.
			Item.SetData(false, data);
			Quantity.SetLocalize("ID_GUI_ITEM_SL_N", new[] { Utils.ToQuantityFormat(data.Quantity, false) });
		}

		private void OnCloseButtonClick()
		{
			BCViewHelper.Api.PopupNotify.Hide("ItemDetail");
		}
	}
}
