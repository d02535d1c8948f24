using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup ("DailyWheelView") of the daily wheel event.
/// </summary>
public class DailyWheelView : MonoBehaviour
{
    public void SetData(Dictionary<string, object> rawData)
    {
        // TODO: popups
    }

    public void ActiveWheel(int wheelIndex)
    {
        // TODO: popups
    }
}
