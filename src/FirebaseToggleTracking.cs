/*
 * Logs a user_login event with the user_function parameter when a pointer goes down on the Toggle
 * on this object, using the name from the FirebaseTracking base. Start caches the Toggle. If there
 * is none, or it is not interactable, presses are not recorded. An empty tracking name skips
 * logging.
 */
using UnityEngine;
using Studio;
using UnityEngine.UI;
using Firebase;
using Firebase.Analytics;
using Firebase.DynamicLinks;
using Facebook.Unity;
using UnityEngine.EventSystems;

public class FirebaseToggleTracking : FirebaseTracking, IPointerDownHandler
{
    Toggle _btn;
    string _trackName;

    private void Start()
    {
        if (_btn == null)
        {
            _btn = transform.GetComponent<Toggle>();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (_btn != null && _btn.interactable)
        {
            RecordTracking();
        }
    }

    public void RecordTracking()
    {
        _trackName = TrackingName;
        if (!string.IsNullOrEmpty(_trackName))
        {
            DebugX.Log("FirebaseToggleTracking: " + FirebaseEvent.UserLogin + " : " + FirebaseParam.UserFunction + " : " + _trackName);
            FirebaseDynamicLinks.Api.SetLogEvent(FirebaseEvent.UserLogin, FirebaseParam.UserFunction, _trackName);
        }
    }
}
