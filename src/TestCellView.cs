/*
 * Cell view for the test scroller, exposing a Text label that shows the cell's name.
 */
using UnityEngine;
using UnityEngine.UI;
using WELRALIX.DynamicScroller;

public class TestCellView : DynamicScrollerCellView
{
    public Text txtName;
}
