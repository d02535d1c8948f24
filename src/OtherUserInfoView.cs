using System.Collections.Generic;
using Studio.BC;
using UnityEngine;

/// <summary>
/// Popup ("OtherUserInfo") with another battle player's info.
/// </summary>
public class OtherUserInfoView : MonoBehaviour
{
    public void InitUserInfo(int userId, UserInDeskInfo info, Dictionary<string, object> data)
    {
        // TODO: battle
    }
}
