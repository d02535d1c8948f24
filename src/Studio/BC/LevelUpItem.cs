/*
 * Wraps a BCItemView as a scroller cell: InitLevelUpItem shows the item with its quantity, and
 * OnItemClick forwards a click to OnClickAction when one is set.
 */
using System;
using WELRALIX.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{

	public class LevelUpItem : DynamicScrollerCellView
	{
		public BCItemView ItemView;
		public Action<LevelUpItem> OnClickAction;
	
		public void InitLevelUpItem(ItemData itemData)
		{
			// Clicks are allowed, so a Button is added to the icon on the first call. With no
			// OnClickAction on the inner view, tapping the icon opens the item detail popup.
			ItemView.SetData(true, itemData, true, false, true);
		}
	
		public void OnItemClick()
		{
			if (OnClickAction != null)
			{
				OnClickAction(this);
			}
		}
	}
}
