/*
 * Logs a user_login analytics event with the user_function parameter when a pointer goes down on
 * the Button on this object, using the name built by the FirebaseTracking base. Start caches the
 * Button. If there is none, or the button is not interactable, presses are not recorded. An empty
 * tracking name skips logging.
 */
using UnityEngine;
using Studio;
using UnityEngine.UI;
using Firebase;
using Firebase.Analytics;
using Firebase.DynamicLinks;
using Facebook.Unity;
using UnityEngine.EventSystems;

public class FirebaseButtonTracking : FirebaseTracking, IPointerDownHandler
{
    Button _btn;
    string _trackName;

    private void Start()
    {
        if (_btn == null)
        {
            _btn = transform.GetComponent<Button>();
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
            DebugX.Log("FirebaseButtonTracking: " + FirebaseEvent.UserLogin + " : " + FirebaseParam.UserFunction + " : " + _trackName);
            FirebaseDynamicLinks.Api.SetLogEvent(FirebaseEvent.UserLogin, FirebaseParam.UserFunction, _trackName);
        }
    }
}
