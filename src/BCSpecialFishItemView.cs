/*
 * Shows a badge bubble over a fish, either a consumable item's image or a mini-game image, and
 * each SetData overload picks which of the two child images is visible.
 */
using Studio.BC;
using UnityEngine;

public class BCSpecialFishItemView : MonoBehaviour
{
  public BCDynamicImage img;
  private GameObject owner;
  public ItemData itemData;
  public ImageUIHelper FishGameImage;
  public FishGameType FishGameId;
  void OnDisable()
  {
    Destroy(gameObject);
  }

  public void SetData(GameObject owner, int itemId, EnumItemType itemType)
  {
    this.owner = owner;

    if (img != null)
    {
      img.gameObject.SetActive(true);
    }

    if (FishGameImage != null)
    {
      FishGameImage.gameObject.SetActive(false);
    }


    // Local scale becomes 0.7 divided by the current world scale, so the badge stays near 0.7 in
    // world size however large the fish is. For example, starting at local scale 1 under a parent
    // of 2 gives 0.35.
    var change = new Vector3(1 / transform.lossyScale.x, 1 / transform.lossyScale.y,
      1 / transform.lossyScale.z);
    transform.localScale = 0.7f * change;
    // Only consumables are looked up, so other item types or unknown ids leave the image as it
    // was.
    if (itemType == EnumItemType.Consumable)
    {
      if (BCCache.Api.DataConfig.ListConsumable.ContainsKey(itemId))
      {
        itemData = BCCache.Api.DataConfig.ListConsumable[itemId];
        img.SetImage(itemData.Asset, false);
      }
    }
  }

  public void SetData(GameObject owner, FishGameType fishGameID)
  {
    this.owner = owner;

    if (img != null)
    {
      img.gameObject.SetActive(false);
    }

    if (FishGameImage != null)
    {
      FishGameImage.gameObject.SetActive(true);
    }


    var change = new Vector3(1 / transform.lossyScale.x, 1 / transform.lossyScale.y,
      1 / transform.lossyScale.z);
    transform.localScale = 0.7f * change;

    FishGameId = fishGameID;
    switch (fishGameID)
    {
      // Game types other than ONE_TWO_THREE show the game image without setting a sprite.
      case FishGameType.ONE_TWO_THREE:
        FishGameImage.SetSprite("123_keo");
        break;
      default:
        break;
    }
  }

  /// <summary>
  /// Resetting the rotation every frame keeps the badge upright while the fish turns.
  /// </summary>
  void Update()
  {
    transform.rotation = Quaternion.identity;
  }
}
