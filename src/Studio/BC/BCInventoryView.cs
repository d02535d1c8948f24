/*
 * Shows the player's inventory as a tabbed, scrolling list with a detail panel for the chosen
 * item. Each enable hides the panel, opens the first tab and subscribes to inventory updates; an
 * update rebuilds the current tab. OnClickTab fills the shared items list from the model's
 * consumable, skill and quest lists, drops items with no quantity, and reloads the scroller. The
 * scroller then calls back GetCellCount, GetCellSize and GetCellView. The first cell requested
 * after a reload is auto-clicked, so the detail panel always shows something.
 */
using System;
using System.Collections.Generic;
using WELRALIX.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
	public class BCInventoryView : BaseView, IDynamicScrollerDelegate
	{
		public List<BCTabView> Tabs;

		public BCItemView prefabItem;
		public DynamicScroller Scroller;
		public BCItemDetailView DetailView;

		public BCChargeView Charge;

		/// <summary>
		/// Created lazily on first read, so scroller callbacks that run before any tab click see an
		/// empty list rather than null.
		/// </summary>
		private List<ItemData> items { get => _items ?? (_items = new List<ItemData>()); }

		private float cellSize;

		private List<ItemData> _items;
		private bool isFirstClick;
		private int selectedIndex;
		private GameObject fxSelected;
		private BCTabView CurrentTab;

		protected override void Awake()
		{
			// Cell height comes from the prefab's RectTransform; a height of exactly 0 falls back
			// to 85.
			cellSize = prefabItem.GetComponent<RectTransform>().rect.size.y;
			if (cellSize == 0) cellSize = 85;
			// The prefab is hidden because it only serves as the template handed to
			// scroller.GetCellView.
			prefabItem.gameObject.SetActive(false);
			foreach (var item in Tabs)
			{
				item.OnClickAction = OnClickTab;
			}

			Scroller.Delegate = this;
		}

		protected override void OnEnable()
		{
			DetailView.gameObject.SetActive(false);
			// OnDisable nulls CurrentTab, so this call passes OnClickTab's same-tab check and
			// rebuilds the list on every enable.
			OnClickTab(Tabs[0]);
			BCGameController.Api.OnUpdateInventory += OnUpdateInventory;
		}

		protected override void OnDisable()
		{
			BCGameController.Api.OnUpdateInventory -= OnUpdateInventory;
			CurrentTab = null;
		}

		private void OnUpdateInventory()
		{
			if (CurrentTab != null)
			{
				var index = Tabs.FindIndex(x => x.Type == CurrentTab.Type);
				// Clearing CurrentTab forces OnClickTab past its same-tab early return, so the
				// same tab is rebuilt from the updated model.
				CurrentTab = null;
				OnClickTab(Tabs[index]);
			}
			else
			{
				OnClickTab(Tabs[0]);
			}
		}

		private void OnClickTab(BCTabView tab)
		{
			// The sound plays even when the click is on the tab that is already selected.
			BCSound.Api.PlaySound("change");

			if (tab.Equals(CurrentTab)) return;
			CurrentTab = tab;
			foreach (var item in Tabs)
			{
				item.EnableSelected(false);
			}

			tab.EnableSelected(true);

			// The same list is reused for every tab and must be emptied before refilling.
			items.Clear();

			DetailView.gameObject.SetActive(false);

			switch (tab.Type)
			{
				// The All tab joins the lists in a fixed order: consumables, then skills, then
				// quests.
				case EnumFeature.InventoryAll:
					foreach (var item in BCModel.Api.Player.Inventory.ListConsumable)
					{
						items.Add(item);
					}
					foreach (var item in BCModel.Api.Player.Inventory.ListSkill)
					{
						items.Add(item);
					}
					foreach (var item in BCModel.Api.Player.Inventory.ListQuest)
					{
						items.Add(item);
					}
					break;
				case EnumFeature.InventoryComsumable:
					foreach (var item in BCModel.Api.Player.Inventory.ListConsumable)
					{
						items.Add(item);
					}
					break;
				case EnumFeature.InventorySkill:
					foreach (var item in BCModel.Api.Player.Inventory.ListSkill)
					{
						items.Add(item);
					}
					break;
				case EnumFeature.InventoryQuest:
					foreach (var item in BCModel.Api.Player.Inventory.ListQuest)
					{
						items.Add(item);
					}
					break;
			}
			// Entries with quantity 0 or below are hidden; for example, a consumable used down to
			// 0 disappears on the next rebuild.
			items.RemoveAll(x => x.Quantity <= 0);

			// Resetting this makes the next GetCellView call auto-select the cell it builds.
			isFirstClick = false;
			Scroller.ReloadData(true);
		}

		public void OnClickClose()
		{
			BCViewHelper.Api.Popup.Hide("InventoryView");
		}


		#region scroller

		public int GetCellCount(DynamicScroller scroller)
		{
			return items.Count;
		}

		public float GetCellSize(DynamicScroller scroller, int dataIndex)
		{
			return cellSize;
		}

		public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
		{
			// The scroller returns a new or recycled cell; the last SetData argument turns the
			// quantity text on.
			var cell = scroller.GetCellView(prefabItem, dataIndex) as BCItemView;
			cell.SetData(items[dataIndex], true, false, true);
			cell.gameObject.SetActive(true);

			cell.OnClickAction = OnClickItem;
			// Only the first cell requested after a reload is auto-clicked, which fills the detail
			// panel.
			if (!isFirstClick)
			{
				OnClickItem(cell);
				isFirstClick = true;
			}
			// Recycled cells must have their highlight set again each time, based on the stored
			// selectedIndex.
			cell.EnableSelected(selectedIndex == dataIndex);
			return cell;
		}
		#endregion


		private void OnClickItem(BCItemView item)
		{
			// The cell at the previous index is unhighlighted only when the scroller currently has
			// a cell view for it; otherwise the call yields null.
			var oldCell = Scroller.GetCellView(selectedIndex) as BCItemView;
			if (oldCell != null)
			{
				oldCell.EnableSelected(false);
			}

			DetailView.gameObject.SetActive(true);
			DetailView.SetData(item.Data);
			// DataIndex is the cell's position in items. It is stored so that GetCellView can
			// restore the highlight on recycled cells.
			selectedIndex = item.DataIndex;

			item.EnableSelected(true);
		}
	}
}
