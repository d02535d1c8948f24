using UnityEngine;

/// <summary>
/// The top boss damage board of the event view.
/// </summary>
public class BCTopBossDamageController : MonoBehaviour
{
    public void SetData(EventData data)
    {
        // TODO: popups
    }
}
