using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weekly event panel of BCEventView.
/// </summary>
public class BCWeeklyEventView : MonoBehaviour
{
    public void SetData(EventData data, Dictionary<string, object> detail, BCEventTabView tab, Transform effectParent)
    {
        // TODO: popups
    }
}
