/*
 * Draws a reusable item icon that can show an inventory item, a shop item, a bare asset or a
 * currency. Most SetData variants set the border sprite from the colour type, the icon image and
 * type, an optional exp badge and quantity text, and then clear the selection. The selection
 * highlight is an "fx_selected" effect that EnableSelected loads on first use and afterwards only
 * toggles. Clicks go to OnClickAction or, when none is set, open the shared item detail popup.
 */
using System;
using WELRALIX.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
	public class BCItemView : DynamicScrollerCellView {
		public Text txtQuantity;
		public Image Border;
		public BCDynamicImage Item;
		public Button ItemBtn;
		public GameObject ExpGo;
		public Text ExpValueText;

		public Action<BCItemView> OnClickAction;
		public ItemData Data;
		public bool IsAllowClick;

		/// <summary>
		/// When false, EnableSelected never loads the effect, so no highlight is ever shown.
		/// </summary>
		public bool IsAutoCreateSelectedFX = true;

		private GameObject fxSelected;

		/// <summary>
		/// isCreatingFX stops a second load from starting while one is pending. isSelected keeps
		/// the latest wanted state so the loaded effect starts in that state.
		/// </summary>
		private bool isCreatingFX;
		private bool isSelected;

		public void SetData(ItemData data, bool isShowMark = true, bool isHideOnLoading = false, bool isShowQuantity = false)
		{
			Data = data;
			// A ColorType of 0 uses "box_avatar_2_1", and any other value n gives "box_avatar_2_"
			// + n; for example, 3 gives "box_avatar_2_3".
			var borderName = "box_avatar_2_1";

			if (data.ColorType != 0)
			{
				borderName = "box_avatar_2_" + data.ColorType;
			}
			
			SetDefaultBackground("box_avatar_2a");
			Border.GetComponent<ImageUIHelper>().SetSprite(borderName);

			Item.Type = BCResourceUtils.GetDynamicImageTypeFromSubType(data.SubType);
			Item.SetImage(data.Asset, isHideOnLoading);
			
			if (ExpGo != null)
			{
				ExpGo.SetActive(data.ExpValue > 0);
				// The exp badge and its text ignore raycasts, so taps pass through them.
				ExpGo.GetComponent<Image>().raycastTarget = false;
				if (ExpValueText != null)
				{
					ExpValueText.raycastTarget = false;
				}
			}

			if (ExpValueText != null)
			{
				ExpValueText.text = data.GetExpString();
			}
			
			if (txtQuantity != null)
			{
				// The text is set even when isShowQuantity hides it.
				txtQuantity.text = Utils.ToQuantityFormat(data.Quantity, isShowMark);
				txtQuantity.gameObject.SetActive(isShowQuantity);
				txtQuantity.raycastTarget = false;
			}

			// The highlight is reset here because scroller cells are recycled between items.
			EnableSelected(false);
		}


		public void SetData(bool isAllowClick, ItemData data, bool isShowMark = true, bool isHideOnLoading = false, bool isShowQuantity = false)
		{
			IsAllowClick = isAllowClick;

			// A Button is added to the Border object only on the first call that allows clicks;
			// later calls reuse it and only rename it.
			if (IsAllowClick && ItemBtn == null)
			{
				ItemBtn = Border.gameObject.AddComponent<Button>();
				ItemBtn.name = data.GetItemName();
				BCUtils.AddClickListener(ItemBtn, GetType().Name, OnClickMe);
			}

			if (ItemBtn != null)
			{
				ItemBtn.name = data.GetItemName();
			}

			SetData(data, isShowMark, isHideOnLoading, isShowQuantity);
		}

		public void SetItemQuantity(int quantity)
		{
			// This writes into the ItemData object itself, so any other holder of the same object
			// sees the new quantity.
			Data.Quantity = quantity;
			if (txtQuantity != null)
			{
				txtQuantity.text = Utils.ToQuantityFormat(quantity, true);
				txtQuantity.gameObject.SetActive(true);
			}
		}

		public void SetData(ShopItemData data, bool isAllowClick = true)
		{
			IsAllowClick = isAllowClick;

			// Shop data is converted into a fresh ItemData so that OnClickMe and the detail popup
			// work with one type.
			Data = new ItemData();
			Data.Parse(data);

			var borderName = "box_avatar_2_1";

			if (data.ColorType != 0)
			{
				borderName = "box_avatar_2_" + data.ColorType;
			}

			SetDefaultBackground("box_avatar_2a");
			Border.GetComponent<ImageUIHelper>().SetSprite(borderName);

			Item.Type = BCResourceUtils.GetDynamicImageTypeFromSubType(data.SubType);
			Item.SetImage(data.Asset);

			if (ExpGo != null)
			{
				ExpGo.SetActive(data.ExpValue > 0);
			}
			
			if (ExpValueText != null)
			{
				ExpValueText.text = data.GetExpString();
			}
			EnableSelected(false);
		}

		/// <summary>
		/// Only the image changes here; Data, the border and the selection are left as they were.
		/// </summary>
		public void SetData(string asset)
		{
			if (txtQuantity != null)
			{
				txtQuantity.gameObject.SetActive(false);
			}
			SetDefaultBackground("box_avatar_2a");
			Item.SetImage(asset);
		}

		public void SetResourceData(EnumItemType type, long quantity, bool isShowMark = true, bool isShowQuantity = false)
		{
			// The cell shows the given quantity; the fresh ItemData keeps a quantity of 0.
			Data = new ItemData();

			if (txtQuantity != null)
			{
				txtQuantity.gameObject.SetActive(false);
			}

			// Resource types not listed in the switch leave Asset unset.
			Item.Type = EnumDynamicImageType.Currency;
			SetDefaultBackground("box_avatar_2a");
			switch (type)
			{
				case EnumItemType.ResourcesGold:
					Data.Asset = "h_icon_1";
					break;
				case EnumItemType.ResourcesGem:
					Data.Asset = "h_icon_2";
					break;
				case EnumItemType.ResourcesMedal:
					Data.Asset = "h_icon_3";
					break;
                case EnumItemType.ResourcesTicket:
                    Data.Asset = "h_icon_4";
                    break;
            }

			Item.SetImage(Data.Asset);

			if (txtQuantity != null)
			{
				txtQuantity.text = Utils.ToQuantityFormat(quantity, isShowMark);
				txtQuantity.gameObject.SetActive(isShowQuantity);
			}

			EnableSelected(false);
		}

		public void ChangeItemImageType(EnumDynamicImageType type)
		{
			Item.Type = type;
		}

		public void OnClickMe()
		{
			// When IsAllowClick is false, the click is ignored even if OnClickAction is set.
			if (!IsAllowClick) return;
			if (OnClickAction != null)
			{
				OnClickAction(this);
			}
			else
			{
				BCViewHelper.Api.PopupNotify.Show("ItemDetail", go =>
				{
					var detailView = go.GetComponent<BCOnClickItemDetailView>();
					detailView.SetData(Data);
				});
			}
		}

		public void EnableSelected(bool isEnable)
		{
			// Nothing happens on an inactive object, because Unity cannot start a coroutine there.
			if (this.gameObject.activeInHierarchy)
			{
				isSelected = isEnable;

				if (fxSelected == null && IsAutoCreateSelectedFX)
				{
					// While a load is pending this returns, but isSelected was already updated, so
					// the load callback applies the latest state.
					if (isCreatingFX) return;
					isCreatingFX = true;
					StartCoroutine(BCResource.Api.LoadEffect("fx_selected", go =>
					{
						fxSelected = Instantiate(go);
						fxSelected.gameObject.SetActive(isSelected);
						fxSelected.transform.SetParent(transform, false);
						fxSelected.name = go.name;
						isCreatingFX = false;
					}));
				}
				else
				{
					if (fxSelected != null)
					{
						fxSelected.gameObject.SetActive(isEnable);
					}
				}
			}
		}

		private void OnDisable()
		{
			// A pending effect load stops with the object; the next EnableSelected starts it again.
			isCreatingFX = false;
		}

		private void SetDefaultBackground(string spriteName)
		{
			// The "default" child is optional; when it is absent, the background is left alone.
			var go = transform.Find("default");

			if (go != null)
			{
				go.GetComponent<ImageUIHelper>().SetSprite(spriteName);
			}
		}
	}
}
