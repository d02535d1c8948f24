/*
 * Scroller cell showing one reward tier: its cup sprite, rank label, formatted price and currency
 * icon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WELRALIX.DynamicScroller;

namespace Studio.BC
{
	public class BCPKWaitingRoomPriceItem : DynamicScrollerCellView
	{
		public ImageUIHelper CupImage;
		public Text2 RankText;
		public Text PriceText;
		public BCDynamicImage PriceCurrencyImage;

		private BCPKPriceData _data;

		public void SetData(BCPKPriceData data)
		{
			_data = data;
			CupImage.SetSprite(_data.Asset);
			// The key comes from the uppercased LocID, so "top1" becomes
			// "ID_GUI_PK_ROOM_DESCRIPTION_REWARD_TOP1".
			string header = "ID_GUI_PK_ROOM_DESCRIPTION_REWARD_" + data.LocID.ToUpper();
			RankText.SetLocalize(header);
			PriceText.text = Utils.ToMoneyFormat(data.Price);
			PriceCurrencyImage.Type = EnumDynamicImageType.Currency;
			PriceCurrencyImage.SetImage("h_icon_" + data.PriceCurrency);
		}
	}
}
