using UnityEngine;

/// <summary>
/// Popup ("UserInfoFullView") with the player's own info, opened on one feature tab.
/// </summary>
public class BCUserInfoFullView : MonoBehaviour
{
    public void OpenFeature(EnumFeature feature)
    {
        // TODO: popups
    }
}
