using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup ("MailView") with the mailbox; rewards fly to playerInfoPos.
/// </summary>
public class BCMailView : MonoBehaviour
{
    public void SetData(List<MailItemData> mails, Vector3 playerInfoPos)
    {
        // TODO: popups
    }
}
