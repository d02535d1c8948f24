/*
 * Base class for the tracking components. For the Static type, TrackingName returns TrackPrefix
 * alone. For any other type it returns TrackPrefix followed by TextInput's current text, or the
 * prefix alone when no TextInput is set.
 */
using Studio;
using UnityEngine;
using UnityEngine.UI;

public class FirebaseTracking : MonoBehaviour
{
    public TrackType Type;
    public string TrackPrefix;
    public Text TextInput;

    public string TrackingName
    {
        get
        {
            if (Type == TrackType.Static)
            {
                return TrackPrefix;
            }
            else
            {
                return TrackPrefix + (TextInput != null ? TextInput.text : string.Empty);
            }
        }
    }
}
