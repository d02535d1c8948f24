using System.Collections.Generic;
using Studio;
using UnityEngine;

/// <summary>
/// The panel BCEventView shows for events of type NONE: the text of the config block's "desc" key.
/// </summary>
public class BCEventTutorial : MonoBehaviour
{
    public Text2 txtDesc;

    public void SetData(Dictionary<string, object> rawData)
    {
        txtDesc.SetLocalize(Utils.Get<string>(rawData, "desc"));
    }
}
