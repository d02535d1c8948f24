/*
 * Shows a tabbed leaderboard with a scrolling list and a pinned row for the local player. Boards
 * are cached per type in items. Init stores or merges a group, overwrites the own row with the
 * local profile, and reloads the scroller. Tab clicks call ShowLeaderboard, which reuses a cached
 * group marked as updated and otherwise fetches it, passing the reply back to Init. Disabling the
 * view clears the cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WELRALIX.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Studio.BC
{
	public class BCLeaderboardView : BaseView, IDynamicScrollerDelegate
	{

		public DynamicScroller Scroller;
		public BCLeaderboardCellView prefabItem;
		public BCLeaderboardCellView myRank;
		public Text2 txtValueTitle;

		private Dictionary<EnumLeaderboardType, LeaderboardGroupData> items { get => _items ?? (_items = new Dictionary<EnumLeaderboardType, LeaderboardGroupData>()); }
		public List<BCTabView> Tabs;

		private float cellSize;
		private EnumLeaderboardType currentType;

		/// <summary>
		/// Set by Init and passed along with every later fetch, so tab switches keep the same close
		/// callback.
		/// </summary>
		private Action _onCloseAction;
		private Dictionary<EnumLeaderboardType, LeaderboardGroupData> _items;
		protected override void OnDisable()
		{
			base.OnDisable();
			items.Clear();
		}

		protected override void Awake()
		{
			base.Awake();

			foreach (var item in Tabs)
			{
				item.OnClickAction = OnClickTab;
			}
			cellSize = prefabItem.GetComponent<RectTransform>().rect.size.y;
			// A height of 0 or below falls back to 90.
			if (cellSize <= 0) cellSize = 90;
			prefabItem.gameObject.SetActive(false);
			Scroller.Delegate = this;
		}

		private void OnClickTab(BCTabView tab)
		{
			BCSound.Api.PlaySound("change");
			foreach (var item in Tabs)
			{
				item.EnableSelected(false);
			}

			tab.EnableSelected(true);

			switch (tab.Type)
			{
				case EnumFeature.LeaderboardLevel:
					ShowLeaderboard(EnumLeaderboardType.Level);
					break;
				case EnumFeature.LeaderboardGold:
					ShowLeaderboard(EnumLeaderboardType.Gold);
					break;
				case EnumFeature.LeaderboardMedal:
					ShowLeaderboard(EnumLeaderboardType.Medal);
					break;
				case EnumFeature.LeaderboardAchievement:
					ShowLeaderboard(EnumLeaderboardType.Achievement);
					break;
			}
		}

		public void Init(LeaderboardGroupData data, List<int> hideTabs = null, Action onCloseAction = null)
		{
			_onCloseAction = onCloseAction;

			// hideTabs holds indices into Tabs; for example, [2] hides the third tab.
			if (hideTabs != null && hideTabs.Count > 0)
			{
				foreach (var index in hideTabs)
				{
					Tabs[index].gameObject.SetActive(false);
				}
			}

			// The first group of a type is added to the cache. Later groups of the same type are
			// merged into the cached instance with Parse instead of replacing it.
			if (!items.ContainsKey(data.Type))
			{
				items.Add(data.Type, data);
			}
			else
			{
				items[data.Type].Parse(data);
			}

			CanvGroup.alpha = 1;
			currentType = data.Type;
			// The own row always shows the local profile's avatar, border and nick, whatever the
			// server sent for them.
			data.Mine.Player.Avatar = BCModel.Api.Player.InfoBase.Avatar;
			data.Mine.Player.AvatarBorder = BCModel.Api.Player.InfoBase.AvatarBorder;
			data.Mine.Player.Nick = BCModel.Api.Player.InfoBase.Nick;
			myRank.SetData(data.Mine);
			txtValueTitle.SetLocalize("ID_GUI_LEADERBOARD_VALUE_TITLE_" + data.Type);
			Scroller.ReloadData(true);
		}

		private void ShowLeaderboard(EnumLeaderboardType type)
		{
			currentType = type;
			// A fetch happens when the type is not cached or its cached group is not marked as
			// updated.
			if (!items.ContainsKey(type) || !items[type].IsUpdatedData)
			{
				BCGameController.Api.GetLeaderBoardData(type, data =>
				{
					// A reply for a tab no longer selected is dropped.
					if (type == currentType) Init(data, null, _onCloseAction);
				});
			}
			else
			{
				items[type].Mine.Player.Avatar = BCModel.Api.Player.InfoBase.Avatar;
				items[type].Mine.Player.AvatarBorder = BCModel.Api.Player.InfoBase.AvatarBorder;
				items[type].Mine.Player.Nick = BCModel.Api.Player.InfoBase.Nick;
				myRank.SetData(items[type].Mine);
				txtValueTitle.SetLocalize("ID_GUI_LEADERBOARD_VALUE_TITLE_" + type);
				Scroller.ReloadData(true);
			}
		}

		#region scroller

		public int GetCellCount(DynamicScroller scroller)
		{
			// Before any data arrives for the current type, the list has zero cells.
			if (!items.ContainsKey(currentType))
			{
				return 0;
			}
			return items[currentType].Items.Count;
		}

		public float GetCellSize(DynamicScroller scroller, int dataIndex)
		{
			return cellSize;
		}

		public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
		{
			var cell = scroller.GetCellView(prefabItem, dataIndex) as BCLeaderboardCellView;
			cell.gameObject.SetActive(true);
			// currentType selects which cached group the rows are read from.
			cell.SetData(items[currentType].Items[dataIndex]);
			return cell;
		}
		#endregion

		public void OnClickClose()
		{
			// The close callback runs before the view is hidden.
			if (_onCloseAction != null)
			{
				_onCloseAction();
			}

			// Without a view helper, the view destroys its own GameObject instead.
			if (BCViewHelper.Api != null)
			{
				BCViewHelper.Api.Popup.Hide("LeaderboardView");
			}
			else
			{
				Destroy(gameObject);
			}
			
		}
	}
}
