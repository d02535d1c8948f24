/*
 * Flies an item icon from where it was spawned to a target position. Init fills the item view and
 * starts a coroutine that waits AppearTime, tweens the object to the target, then swaps the icon
 * for GifGet and destroys the object after DestroyTime. Disabling the object destroys it at once.
 */
using System.Collections;
using Studio.BC;
using UnityEngine;

public class BCSpecialFishItemDeliveryView : MonoBehaviour
{
  public BCItemView itemView;
  public GameObject GifGet;
  public float AppearTime = 0.3f;
  public float MoveTime = 1f;
  public float DelaySendingItem = 0.3f;
  public float DestroyTime = 1f;

  private Vector2 targetPos;

  public void Init(ItemData item, Vector2 targetPos, bool isshowmark = true, bool isshowquantity = true)
  {
    itemView.SetData(item, isshowmark, false, isshowquantity);
    this.targetPos = targetPos;
    StartCoroutine(SendingItem());
  }

  public void Init(ItemData item, Vector2 targetPos, float appearTime)
  {
    AppearTime = appearTime;
    itemView.SetData(item);
    this.targetPos = targetPos;
    StartCoroutine(SendingItem());
  }

  void OnDisable()
  {
    Destroy(gameObject);
  }

  private IEnumerator SendingItem()
  {
    if (this == null)
      yield return null;
    #region appear item

    yield return new WaitForSeconds(AppearTime);

    var curPos = (Vector2)transform.position;
    var distance = (curPos - targetPos).magnitude;
    var newMovingTime = MoveTime;

    if (distance > 0)
    {
      // Travel time scales with distance as a share of screen width: 540 pixels on a 1080-wide
      // screen with MoveTime 1 takes 0.5 s, and zero distance keeps the full MoveTime.
      newMovingTime = (distance / Screen.width) * MoveTime;
    }

    if (newMovingTime <= 0)
    {
      newMovingTime = MoveTime;
    }

    LeanTween.move(gameObject, targetPos, newMovingTime);

    #endregion
    yield return new WaitForSeconds(newMovingTime);
    itemView.gameObject.SetActive(false);
    GifGet.gameObject.SetActive(true);
    Destroy(gameObject, DestroyTime);
  }
}
