/*
 * Draws a lock-on indicator from a bullet position to a target fish: a circle with a loaded effect
 * over the fish, and a rotated strip of evenly spaced points between them. Lock can run every
 * frame. It reuses point objects, instantiates new ones only when the line needs more than have
 * ever existed, and hides the surplus. UnLock hides everything but keeps the points for the next
 * lock.
 */
using System.Collections.Generic;
using Studio.BC;
using UnityEngine;

namespace Studio.BC
{
  public class BCLockFish : MonoBehaviour
  {
    private int _currentPointCount;
    private readonly List<GameObject> _listPoint = new List<GameObject>();
    public GameObject CircleGo;
    public GameObject PointPrefab;
    public RectTransform Content;
    public int Distance2Point = 50;
    /// <summary>
    /// Must be set to a non-zero value through SetBoardScale before Lock, since the world-space
    /// distance is divided by it.
    /// </summary>
    private float _boardScale;

    public void SetBoardScale(float scale)
    {
      _boardScale = scale;
    }

    public void Lock(Vector3 bulletPos, Vector3 fishPos, float angle)
    {
      var dis = ((fishPos - bulletPos) / _boardScale).magnitude;
      // The world distance is converted to Content units, then one point is placed per
      // Distance2Point units, rounded down; a 230-unit line with spacing 50 gets 4 points.
      var pointCount = (int) (dis / Distance2Point);

      Content.position = bulletPos;
      Content.rotation = Quaternion.Euler(0, 0, angle - 90);
      var sizeDelta = Content.sizeDelta;
      sizeDelta.y = dis;
      Content.sizeDelta = sizeDelta;

      CircleGo.transform.position = fishPos;
      if (CircleGo.activeSelf == false)
      {
        CircleGo.SetActive(true);

        // The effect is fetched only while the circle has no child, so repeated locks do not stack
        // copies.
        if (CircleGo.transform.childCount == 0)
        {
          BCObjectPool.Api.GetEffectAsync("Skill_Lock_Fish", (go) =>
          {
            go.transform.SetParent(CircleGo.transform, false);
            go.SetActive(true);
          });
        }

      }


      if (Content.gameObject.activeSelf == false)
      {
        Content.gameObject.SetActive(true);
      }

      if (pointCount > _currentPointCount)
      {
        for (var i = 0; i < pointCount; i++)
        {
          if (i < _listPoint.Count)
          {
            if (_listPoint[i].activeSelf == false)
            {
              _listPoint[i].SetActive(true);
            }
          }
          else
          {
            var point = Object.Instantiate(PointPrefab);
            point.transform.SetParent(Content, false);
            point.SetActive(true);
            _listPoint.Add(point);
          }
        }
      }
      else if (pointCount < _currentPointCount)
      {
        for (var i = pointCount; i < _listPoint.Count; i++)
        {
          _listPoint[i].SetActive(false);
        }
      }

      _currentPointCount = pointCount;
    }

    public void UnLock()
    {
      _currentPointCount = 0;
      CircleGo.transform.position = Vector3.zero;
      CircleGo.SetActive(false);
      Content.gameObject.SetActive(false);
      foreach (var point in _listPoint)
      {
        point.SetActive(false);
      }
    }
  }
}
