/*
 * Keeps per-scroller settings (item count, cell size, prefab) in a dictionary, so one component
 * can serve as the delegate for several scrollers. Reload creates or overwrites a scroller's
 * entry, and the delegate methods read it back. GetCellView asks the scroller for a view built
 * from the stored prefab and passes it to OnFocusCellAction, so the owner can fill in its content.
 * Reload must run for a scroller before GetCellView is called for it, because that method indexes
 * the dictionary without checking for the key.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using WELRALIX.DynamicScroller;

class DynamicScrollerHelperData
{
    public WELRALIX.DynamicScroller.DynamicScroller Scroller;
    public int ItemCount;
    public float CellSize;
    public DynamicScrollerCellView PrefabItem;
}
public class DynamicScrollerHelper : MonoBehaviour, IDynamicScrollerDelegate
{
    /// <summary>
    /// Invoked with every cell view handed out, and with its scroller, so one handler can bind data
    /// for several scrollers.
    /// </summary>
    public Action<WELRALIX.DynamicScroller.DynamicScroller, DynamicScrollerCellView> OnFocusCellAction;
    #region Properties
    /// <summary>
    /// Keyed by scroller instance and created on first use through Ref.
    /// </summary>
    Dictionary<WELRALIX.DynamicScroller.DynamicScroller, DynamicScrollerHelperData> _ref;
    Dictionary<WELRALIX.DynamicScroller.DynamicScroller, DynamicScrollerHelperData> Ref
    {
        get
        {
            if (_ref == null)
            {
                _ref = new Dictionary<WELRALIX.DynamicScroller.DynamicScroller, DynamicScrollerHelperData>();
            }
            return _ref;
        }
    }
    #endregion

    #region Helper Funcs
    public void Reload(WELRALIX.DynamicScroller.DynamicScroller scroller, int itemCount, float cellSize, DynamicScrollerCellView prefabItem)
    {
        // Creating the entry only once and then overwriting its fields lets repeat calls update
        // settings instead of throwing on a duplicate key.
        if (!Ref.ContainsKey(scroller))
        {
            Ref.Add(scroller, new DynamicScrollerHelperData());
        }
        Ref[scroller].ItemCount = itemCount;
        Ref[scroller].CellSize = cellSize;
        Ref[scroller].PrefabItem = prefabItem;
        Ref[scroller].Scroller = scroller;
    }
    #endregion
    #region IDynamicScrollerDelegate
    public int GetCellCount(WELRALIX.DynamicScroller.DynamicScroller scroller)
    {
        // An unregistered scroller reports zero cells and so shows nothing.
        if (!Ref.ContainsKey(scroller))
        {
            return 0;
        }
        return Ref[scroller].ItemCount;
    }

    /// <summary>
    /// dataIndex is ignored, so every cell of a scroller gets the same size.
    /// </summary>
    public float GetCellSize(WELRALIX.DynamicScroller.DynamicScroller scroller, int dataIndex)
    {
        if (!Ref.ContainsKey(scroller))
        {
            return 0;
        }
        return Ref[scroller].CellSize;
    }

    public DynamicScrollerCellView GetCellView(WELRALIX.DynamicScroller.DynamicScroller scroller, int dataIndex)
    {
        DynamicScrollerCellView cell = scroller.GetCellView(Ref[scroller].PrefabItem, dataIndex);

        if (OnFocusCellAction != null)
        {
            OnFocusCellAction.Invoke(scroller, cell);
        }

        return cell;
    }
    #endregion

}
