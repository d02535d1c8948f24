using System;
using UnityEngine;

/// <summary>
/// One event's tab in BCEventView; Type is the event type and OnClickAction gets the tab.
/// </summary>
public class BCEventTabView : MonoBehaviour
{
    public GameObject NotifyGo;
    public Action<BCEventTabView> OnClickAction;
    public int Type;

    public void SetData(EventData data)
    {
        // TODO: popups
    }

    public void EnableSelected(bool isSelected)
    {
        // TODO: popups
    }
}
