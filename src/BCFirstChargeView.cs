using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The first-charge event panel of BCEventView.
/// </summary>
public class BCFirstChargeView : MonoBehaviour
{
    public void SetData(BCEventView eventView, EventData data, Dictionary<string, object> detail, BCEventTabView tab)
    {
        // TODO: popups
    }
}
