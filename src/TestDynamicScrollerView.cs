/*
 * A demo delegate for a dynamic scroller with 1000 cells, each labelled with its index. Start
 * registers this component as the scroller's delegate and reloads the data. Jump, wired from the
 * inspector, scrolls to the index typed into the input field.
 */
using UnityEngine;
using UnityEngine.UI;
using WELRALIX.DynamicScroller;

public class TestDynamicScrollerView : MonoBehaviour, IDynamicScrollerDelegate
{
    public WELRALIX.DynamicScroller.DynamicScroller Scroller;
    public TestCellView prefabCell;
    public InputField ifJumpIndex;
    // Use this for initialization
    void Start()
    {
        Scroller.Delegate = this;
        Scroller.ReloadData(true);
    }

    #region DynamicScrollController Data
    public int GetCellCount(WELRALIX.DynamicScroller.DynamicScroller scroller)
    {
        return 1000;
    }

    public float GetCellSize(WELRALIX.DynamicScroller.DynamicScroller scroller, int dataIndex)
    {
        // When several cells share a line, every line is 100. With one cell per line, every tenth
        // cell (indices 0, 10, 20 and so on) is 250 and the rest are 100.
        if (scroller.CellPerLine > 1)
        {
            return 100;
        }
        else
        {
            if (dataIndex % 10 == 0)
            {
                return 250;
            }
            else
            {
                return 100;
            }
        }
    }

    public DynamicScrollerCellView GetCellView(WELRALIX.DynamicScroller.DynamicScroller scroller, int dataIndex)
    {
        TestCellView cell = scroller.GetCellView(prefabCell, dataIndex) as TestCellView;
        // The label is rewritten on every request, because the scroller may hand back a view last
        // used for another index.
        cell.txtName.text = "Cell" + dataIndex;
        return cell;
    }
    #endregion

    #region Event from inspector
    public void Jump()
    {
        // Empty or non-numeric text jumps nowhere.
        if (!int.TryParse(ifJumpIndex.text, out int jumpIndex)) return;
        Scroller.JumpToDataIndex(jumpIndex, 0.5f, null, 0.5f);
    }
    #endregion
}
