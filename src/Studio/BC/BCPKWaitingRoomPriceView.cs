/*
 * Reward list inside the PK waiting room. SetData loads the tiers into ListPrice and reloads the
 * scroller. The scroller then calls back through the delegate methods for the count, size and cell
 * of each index.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Studio.BC;
using WELRALIX.DynamicScroller;

namespace Studio.BC
{
	public class BCPKWaitingRoomPriceView : MonoBehaviour, IDynamicScrollerDelegate
	{
		public DynamicScroller Scroller;
		public BCPKWaitingRoomPriceItem PrefabItem;

		private float _cellHeight = 0;
		private List<BCPKPriceData> _listPrice;

		private void Awake()
		{
			// All cells share the prefab's height, measured once. The prefab is hidden so it acts
			// only as a template for the scroller.
			_cellHeight = PrefabItem.GetComponent<RectTransform>().rect.size.y;
			PrefabItem.gameObject.SetActive(value: false);

			Scroller.Delegate = this;
		}

		public void SetData(Dictionary<int, BCPKPriceData> listData, Currency rewardCurrency)
		{
			ListPrice.Clear();
			// The list is replaced entirely, in the dictionary's enumeration order.
			ListPrice.AddRange(listData.Values);

			Scroller.ReloadData();
		}

		public List<BCPKPriceData> ListPrice
		{
			get
			{
				if (_listPrice == null)
				{
					_listPrice = new List<BCPKPriceData>();
				}
				return _listPrice;
			}
		}

		#region DynamicScrollView Delegate

		public int GetCellCount(DynamicScroller scroller)
		{
			return ListPrice.Count;
		}

		public float GetCellSize(DynamicScroller scroller, int dataIndex)
		{
			return _cellHeight;
		}

		public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
		{
			var cellView = scroller.GetCellView(PrefabItem, dataIndex) as BCPKWaitingRoomPriceItem;
			cellView.SetData(ListPrice[dataIndex]);
			return cellView;
		}

		#endregion
	}
}
