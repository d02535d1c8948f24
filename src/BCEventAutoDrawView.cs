using System;
using UnityEngine;

/// <summary>
/// Draws the milestones of a milestone event; OnClickAction gets the clicked milestone.
/// </summary>
public class BCEventAutoDrawView : MonoBehaviour
{
    public Action<BCEventMileStoneView> OnClickAction;

    public void SetData(EventData data, BCEventTabView tab = null)
    {
        // TODO: popups
    }
}
