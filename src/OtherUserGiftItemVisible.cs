using UnityEngine;

/// <summary>
/// Effect ("GiftItemUserVisible") of a gift flying from one battle station to another.
/// </summary>
public class OtherUserGiftItemVisible : MonoBehaviour
{
    public void InitItem(int itemShopId, int fromStationId, int toStationId, Vector3 startPos, Vector3 targetPos)
    {
        // TODO: battle
    }
}
