/*
 * Moves a fishing hook across the screen. Init records the ship, the line renderer and the hook's
 * rest pose, and Shoot aims the hook at an angle. Update then moves it each frame and redraws the
 * line from ship to hook. The field forward scales travel: 1 going out, negative coming back. At
 * the edges of a screen-sized box centred on the origin, the hook is clamped and reversed. Once it
 * climbs back to its starting height, it snaps to the rest pose and reports the caught fish,
 * possibly null, through OnFinishHook. A trigger hit on a live fish while going out attaches that
 * fish. A bomb hit reverses the hook and reports the bomb. Init must run first, because Update
 * does nothing without a line renderer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Studio.BC
{
  public class BCHookController : MonoBehaviour
  {
    #region Public fields
    public float Speed;
    public Transform HookTrans;
    [HideInInspector]
    public BCFish CatchedFish;
    public Action<List<Int32>, Int32, Int32> OnHitFishAction;
    public Action<GameObject> OnHookBomb;
    public Action<BCFish> OnFinishHook;
    #endregion

    #region Private fields

    private Single forward;
    private Vector3? _direction;
    private Vector3 _originalPosition;
    private Quaternion _originalRotation;
    private LineRenderer _line;
    private Transform _shipTrans;
    private Single _angle;
    Boolean _isCatchFish;
    #endregion

    #region Public methods
    public void Init(Transform shipTrans, LineRenderer line)
    {
      _shipTrans = shipTrans;
      _line = line;
      _isCatchFish = false;
      _originalPosition = transform.position;
      _originalRotation = transform.rotation;
      var _boxCollider = transform.GetComponent<BoxCollider>();

      var _transform = transform.GetComponent<RectTransform>();
      // Speed is reset to 500 here, replacing any Inspector value.
      Speed = 500;
    }

    public void Shoot(Single angle, Action<BCFish> onFinishHook, Action<GameObject> onHookBomb)
    {
      forward = 1;
      OnFinishHook = onFinishHook;
      OnHookBomb = onHookBomb;
      CatchedFish = null;
      // The sprite is rotated 90 degrees from the travel angle, and the direction is the unit
      // vector for that angle.
      transform.rotation = Quaternion.Euler(0, 0, angle + 90);
      var radian = angle * Mathf.Deg2Rad;
      _direction = new Vector3(Mathf.Cos(radian), Mathf.Sin(radian), 0).normalized;
    }
    #endregion
    #region Private methods
    private void Update()
    {
      if (_direction != null && !_isCatchFish && _line != null)
      {
        var newPosition = transform.position;
        // Moves Speed units per second times forward, so a negative forward retraces the shot
        // line.
        newPosition += (_direction.Value * (Speed * Time.deltaTime)) * forward;
        // Past the left or right edge, x is clamped to that edge (and y too if needed), and the
        // hook is turned back. The transform is not moved this frame.
        if (newPosition.x > Screen.width / 2f || newPosition.x < -Screen.width / 2f)
        {
          // Mathf.Abs(x)/x gives the sign of x. On a 1280-wide screen, x = -700 becomes -640.
          newPosition.x = Mathf.Abs(newPosition.x) / newPosition.x * Screen.width / 2;
          if (newPosition.y > Screen.height / 2 || newPosition.y < -Screen.height / 2)
            newPosition.y = Mathf.Abs(newPosition.y) / newPosition.y * Screen.height / 2;

          var angle = transform.eulerAngles.z;
          var boundVec = new Vector3(0, newPosition.y);
          var normal = newPosition.x > 0 ? (boundVec - newPosition).normalized : (newPosition - boundVec).normalized;
          var normalAngle = Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg;
          forward = -1;
        }
        else if (newPosition.y > Screen.height / 2 || newPosition.y < -Screen.height / 2)
        {
          newPosition.y = Mathf.Abs(newPosition.y) / newPosition.y * Screen.height / 2;
          if (newPosition.x > Screen.width / 2f || newPosition.x < -Screen.width / 2f)
            newPosition.x = Mathf.Abs(newPosition.x) / newPosition.x * Screen.width / 2;
          var angle = transform.eulerAngles.z;
          var boundVec = new Vector3(0, newPosition.y);
          var normal = newPosition.x > 0 ? (boundVec - newPosition).normalized : (newPosition - boundVec).normalized;
          var normalAngle = Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg;
          forward = -1;
        }
        else
        {
          transform.position = newPosition;
        }

        // This is checked after every step, so a shot whose angle has a non-negative sine ends on
        // its very first frame.
        if (newPosition.y >= _originalPosition.y)
        {
          _direction = null;
          transform.position = _originalPosition;
          transform.rotation = _originalRotation;
          OnFinishHook?.Invoke(CatchedFish);
        }
        _line.SetPositions(new Vector3[] { _shipTrans.position, HookTrans.position });
      }
    }

    private void CalDirection(float angle)
    {
      // Uses the same direction math as Shoot but rotates the sprite by angle - 90 instead of
      // angle + 90.
      transform.rotation = Quaternion.Euler(0, 0, angle - 90);
      var radian = angle * Mathf.Deg2Rad;
      _direction = new Vector3(Mathf.Cos(radian), Mathf.Sin(radian), 0).normalized;
    }

    private void OnTriggerEnter(Collider other)
    {
      // Fish are taken only while going out and only while nothing is caught yet.
      if (CatchedFish == null && other.gameObject.tag == "Fish" && forward > 0)
      {
        var fish = other.gameObject.GetComponent<BCFish>();
        if (fish != null && fish.CurrentState != FISH_STATE.DIE && fish.CurrentState != FISH_STATE.DISAPEAR)
        {
          CatchedFish = fish;
          // The return factor comes from the fish path's z scale. A scale of 100 gives -0.3, so
          // the hook returns at 30 percent of Speed; a scale of 50 gives -0.8.
          forward = CatchedFish.GetPathFish().transform.localScale.z / 100 - 1.3f;
          fish.gameObject.transform.SetParent(HookTrans);
          // The fish is mirrored depending on which half of the screen the hook is in.
          if (transform.position.x < 0)
            fish.transform.localRotation = Quaternion.Euler(0, 180, -90);
          else
            fish.transform.localRotation = Quaternion.Euler(0, 0, -90);
          fish.transform.localPosition = new Vector3(0, -40, -100);
        }
      }
      else if (other.gameObject.tag == "Bomb" && forward > 0)
      {
        // A bomb sends the hook straight back at full speed before the bomb is reported.
        forward = -1;
        OnHookBomb?.Invoke(other.gameObject);
      }
    }
    #endregion
  }
}
