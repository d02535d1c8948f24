/*
 * Plays a pooled reward flight. Init fills the slot images with the drop item first and mirrors
 * them when the target is in the upper half of the screen. After AppearTime it moves this object
 * to the target and plays its Animation. After ShowTime it returns the object to the pool. The
 * LeanTween ids of that chain are kept so OnDisable can cancel any part that is still pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Studio.BC;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BCSpinFishFxView : MonoBehaviour
{
    public List<BCDynamicImage> _slotImg;
    public GameObject goFxWin;
	
	public float AppearTime = 0.5f;
	public float MovingTime = 1f;
    public float ShowTime = 3f;
    public ItemData dropItem;
    public int offsetY;
    
	/// <summary>
	/// Ids of the delayed calls and the move started by Init. OnDisable cancels them so that a
	/// disabled or pooled object does not finish an old flight.
	/// </summary>
	private List<int> leanTweenId = new List<int>();

	private float realMovingTime;
	
    private void OnDisable() 
	{
		foreach (var id in leanTweenId)
		{
			LeanTween.cancel(id);
		}
		leanTweenId.Clear();
    }

    public void Init(List<ItemData> data, int idSuiteDropRate, Vector2 targetPos)
    {
        foreach (Transform trans in gameObject.transform)
        {
            if (trans.name != gameObject.name)
            {
                trans.gameObject.SetActive(false);
            }
        }

        gameObject.SetActive(true);

        Vector3 localScaleOrigin = this.transform.localScale;

        Vector3 targetScreenPos = UnityEngine.Camera.main.WorldToScreenPoint(targetPos);

        // A target above mid-screen gives -1. With offsetY 40 the target y then rises by 40
        // instead of dropping by 40, and the slots are flipped on y.
        int flipVertical = targetScreenPos.y > Screen.height / 2f ? -1 : 1;

        targetPos.y -= offsetY * flipVertical;
        leanTweenId.Clear();
        // Moving the drop item to index 0 puts it in the first slot. This reorders the caller's
        // own list.
        dropItem = data.Find(x => x.BaseID == idSuiteDropRate);
        if (dropItem != null)
        {
            data.Remove(dropItem);
            data.Insert(0, dropItem);
        }
        else
        {
            Studio.DebugX.LogError("DropItem is null. BUG");
        }
        for (int i = 0; i < _slotImg.Count; i++)
        {
            if (i < data.Count)
            {
                _slotImg[i].SetImage(data[i].Asset);
                _slotImg[i].transform.localScale = new Vector3(1, flipVertical, 1);
            }
        }

        #region Moving speed
		var currentPos = (Vector2)this.transform.position;
		var distance = (currentPos - targetPos).magnitude;
		realMovingTime = MovingTime;
		if (distance > 0)
			realMovingTime = distance / Screen.width * MovingTime;
		if (realMovingTime <= 0)
			realMovingTime = MovingTime;
		#endregion
		
        BCObjectPool.Api.GetEffectAsync("LuckyFly", assetObj => {
            assetObj.name = "LuckyFly";
            assetObj.transform.SetParent(this.transform, false);
            assetObj.transform.localPosition = Vector3.zero;
            assetObj.SetActive(true);
            var ltDescr = LeanTween.delayedCall(AppearTime, () => {
                var tween = LeanTween.move(gameObject.gameObject, targetPos, realMovingTime).setOnComplete(() => {
                    Destroy(assetObj.gameObject);
                    gameObject.GetComponent<Animation>().Play();
                    var ltDDescr2 = LeanTween.delayedCall(ShowTime, () => {
                        BCObjectPool.Api.PushEffect(this.gameObject.name, this.gameObject);
                    });
                    leanTweenId.Add(ltDDescr2.id);
                });
                leanTweenId.Add(tween.id);
            });
            leanTweenId.Add(ltDescr.id);
        });
    }

    /// <summary>
    /// Meaningful only after Init has computed realMovingTime. AppearTime is not part of the sum.
    /// </summary>
    public float TotalDelay()
    {
        return realMovingTime + ShowTime;
    }
}
