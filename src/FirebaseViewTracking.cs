/*
 * Measures how long an object stays enabled and reports it. On enable it logs a user_login event
 * with user_view and records the real-time start. On disable it logs a user_view event whose
 * parameter name is the tracking name and whose value is the whole seconds elapsed.
 */
using Studio;
using UnityEngine;

public class FirebaseViewTracking : FirebaseTracking
{
    float _startTime;
    bool _isTrack;
    string _trackName;

    private void OnEnable()
    {
        // _isTrack stops a second start, such as ForceTrack on an enabled object, from resetting
        // the clock or logging twice.
        if (!_isTrack)
        {
            _trackName = TrackingName;
            if (!string.IsNullOrEmpty(_trackName))
            {
                _isTrack = true;
                _startTime = Time.realtimeSinceStartup;
                DebugX.Log("FirebaseViewTracking: " + FirebaseEvent.UserLogin + " : " + FirebaseParam.UserStateView + " : " + _trackName);
                FirebaseDynamicLinks.Api.SetLogEvent(FirebaseEvent.UserLogin, FirebaseParam.UserStateView, _trackName);
            }
        }
    }


    private void OnDisable()
    {
        _isTrack = false;
        // The cast truncates, so 2.9 seconds is reported as 2.
        int sec = (int)(Time.realtimeSinceStartup - _startTime);
        if (!string.IsNullOrEmpty(_trackName))
        {
            DebugX.Log("FirebaseViewTracking Time: " + FirebaseEvent.UserView + " : " + _trackName + " : " + sec);
            FirebaseDynamicLinks.Api.SetLogEvent(FirebaseEvent.UserView, _trackName, sec);
        }
    }

    public void ForceTrack()
    {
        OnEnable();
    }
}
