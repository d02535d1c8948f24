using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fish-point event panel of BCEventView.
/// </summary>
public class BCFishPointView : MonoBehaviour
{
    public void SetData(EventData data, Dictionary<string, object> detail, BCEventTabView tab, BCEventView eventView)
    {
        // TODO: popups
    }
}
