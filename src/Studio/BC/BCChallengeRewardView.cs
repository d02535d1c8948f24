/*
 * Shows a challenge's reward tiers in a DynamicScroller as its delegate, building one
 * BCChallengeRewardCellView per entry of the challenge's rewards list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using WELRALIX.DynamicScroller;

namespace Studio.BC
{
	public class BCChallengeRewardView : MonoBehaviour, IDynamicScrollerDelegate
	{
		public DynamicScroller Scroller;
		public BCChallengeRewardCellView prefabCell;

		List<ChallengeRewardData> _items;
		List<ChallengeRewardData> items
		{
			get
			{
				if( _items == null )
				{
					_items = new List<ChallengeRewardData>();
				}

				return _items;
			}
		}

		ChallengeData Data;

		float cellSize;
		void Awake(){
			// Row height comes from the prefab's rect, or 50 units when that height is 0; the
			// prefab itself stays hidden as a template.
			cellSize = prefabCell.GetComponent<RectTransform>().rect.size.y;
			if( cellSize == 0 ){
				cellSize = 50;
			}
			prefabCell.gameObject.SetActive(false);

			Scroller.Delegate = this;
		}

        public void SetData( ChallengeData data){
			// Data must be set before the scroller asks for cells, since the count and cell
			// contents are read from Data.rewards.
			Data = data;
			gameObject.SetActive(true);

            items.Clear();
            items.AddRange(data.rewards);

            Scroller.ReloadData();
        }

		public int GetCellCount(DynamicScroller scroller){
			return Data.rewards.Count;
		}
		public float GetCellSize(DynamicScroller scroller, int dataIndex){
			return cellSize;
		}
		public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex){
			BCChallengeRewardCellView cell = scroller.GetCellView(prefabCell, dataIndex) as BCChallengeRewardCellView;
			cell.gameObject.SetActive(true);
			cell.SetData(Data.rewards[dataIndex]);
			return cell;
		}
	}
}
