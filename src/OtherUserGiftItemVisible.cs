using Studio;
using UnityEngine;

/// <summary>
/// Effect ("GiftItemUserVisible") of a gift flying from one battle station to another.
/// </summary>
public class OtherUserGiftItemVisible : MonoBehaviour
{
    public BCDynamicImage ItemImage;

    /// <summary>
    /// The shop item's image flies from the sender's avatar to the receiver's in a second, then goes.
    /// </summary>
    public void InitItem(int itemShopId, int fromStationId, int toStationId, Vector3 startPos, Vector3 targetPos)
    {
        var item = BCCache.Api.DataConfig.Shop.Find(x => x.ShopId == itemShopId);
        if (item != null)
        {
            ItemImage.SetImage(item.Asset);
        }
        transform.position = startPos;
        LeanTween.move(gameObject, targetPos, 1f).setOnComplete(() => Destroy(gameObject));
    }
}
