/*
 * Animates a beam between two objects. Init places the rect at begin, turns it toward end, and
 * grows its height from zero to the distance over AppearTime. It then holds for ExitsTime, shrinks
 * its width to zero over DisappearTime and returns itself to the effect pool. Tween ids are kept
 * so that disabling the object cancels any tween still running.
 */
using System.Collections.Generic;
using Studio.BC;
using UnityEngine;

public class BCLightFishFxView : MonoBehaviour
{
  public float AppearTime = 0.05f;
  public float ExitsTime = 0.05f;
  public float DisappearTime = 0.1f;

  private readonly List<int> leanTweenId = new List<int>();

  private void OnDisable()
  {
    foreach (var i in leanTweenId)
    {
      LeanTween.cancel(i);
    }

    leanTweenId.Clear();
  }

  public void Init(GameObject begin, GameObject end)
  {
    leanTweenId.Clear();

    var rectTrans = GetComponent<RectTransform>();
    rectTrans.position = new Vector3(begin.transform.position.x, begin.transform.position.y);
    Vector2 posBegin = begin.transform.position;
    Vector2 posEnd = end.transform.position;
    var angle = AngleBetweenVector2(posEnd, posBegin);
    // AngleBetweenVector2 returns the signed angle of the end-to-begin vector from the x axis, and
    // adding 90 aims the rect's local up axis from begin toward end. For example, end straight
    // above begin gives -90 + 90 = 0.
    rectTrans.localEulerAngles = new Vector3(0, 0, angle + 90);
    rectTrans.localScale = Vector3.one;
    rectTrans.SetAsLastSibling();

    var dis = (posEnd - posBegin).magnitude;
    var lt = LeanTween.value(0, dis, AppearTime)
      .setOnUpdate((value) => { rectTrans.sizeDelta = new Vector2(rectTrans.sizeDelta.x, value); });
    leanTweenId.Add(lt.id);
    var lt1 = LeanTween.delayedCall(AppearTime + ExitsTime, () =>
    {
      var ltDisappear = LeanTween.value(rectTrans.sizeDelta.x, 0, DisappearTime).
        setOnUpdate((value) => { rectTrans.sizeDelta = new Vector2(value, rectTrans.sizeDelta.y); }).
        setOnComplete(()=>BCObjectPool.Api.PushEffect(gameObject.name, gameObject));
      leanTweenId.Add(ltDisappear.id);
    });
    leanTweenId.Add(lt1.id);
  }

  private float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
  {
    Vector2 diference = (vec2 - vec1);
    float sign = (vec2.y < vec1.y) ? -1.0f : 1.0f;
    return Vector2.Angle(Vector2.right, diference) * sign;
  }

  public float TotalTime()
  {
    return AppearTime + ExitsTime + DisappearTime;
  }
}
