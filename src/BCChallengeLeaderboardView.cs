/*
 * Feeds leaderboard rows to a DynamicScroller as its delegate. SetData copies the rows into a
 * lazily created list and reloads. The scroller then asks for the count, a fixed cell height and a
 * filled cell for each index.
 */
using System.Collections.Generic;
using UnityEngine;
using Studio.BC;

using WELRALIX.DynamicScroller;

public class BCChallengeLeaderboardView : MonoBehaviour, IDynamicScrollerDelegate {

	public DynamicScroller Scroller;
	public BCChallengeLeaderboardCellView prefabCell;

	List<ChallengeLeaderboardData> _items;
	List<ChallengeLeaderboardData> items
	{
		get
		{
			if( _items == null )
			{
				_items = new List<ChallengeLeaderboardData>();
			}

			return _items;
		}
	}

	float cellSize;
	void Awake(){
		// Row height comes from the prefab's rect, and a height of 0 falls back to 80 units.
		cellSize = prefabCell.GetComponent<RectTransform>().rect.size.y;
		if( cellSize == 0 ){
			cellSize = 80;
		}
		// The prefab stays hidden as a template; each cell taken from the scroller is activated in
		// GetCellView.
		prefabCell.gameObject.SetActive(false);

		Scroller.Delegate = this;
	}

	public void Reload(){
		gameObject.SetActive(true);
		Scroller.ReloadData();
	}

	public void SetData( List<ChallengeLeaderboardData> data){
		gameObject.SetActive(true);

        // Clearing first replaces the previous challenge's rows instead of appending to them.
        items.Clear();
        items.AddRange(data);
        Scroller.ReloadData();
	}

	public int GetCellCount(DynamicScroller scroller){
		return items.Count;
	}
	public float GetCellSize(DynamicScroller scroller, int dataIndex){
		return cellSize;
	}
	public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex){
		BCChallengeLeaderboardCellView cell = scroller.GetCellView(prefabCell, dataIndex) as BCChallengeLeaderboardCellView;
		cell.gameObject.SetActive(true);
		cell.SetData(items[dataIndex]);
		return cell;
	}

}
