using UnityEngine;

/// <summary>
/// Popup ("FriendView") with the friend list, requests and search.
/// </summary>
public class BCFriendView : MonoBehaviour
{
    public void SetData(FriendData data)
    {
        // TODO: popups
    }
}
