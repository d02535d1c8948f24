using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The panel BCEventView shows for events of type NONE.
/// </summary>
public class BCEventTutorial : MonoBehaviour
{
    public void SetData(Dictionary<string, object> rawData)
    {
        // TODO: popups
    }
}
