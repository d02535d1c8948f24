using UnityEngine;

/// <summary>
/// The track line between daily-login days.
/// </summary>
public class BCEventLoginLine : MonoBehaviour
{
    public void SetLineLength(float length)
    {
        var rect = (RectTransform)transform;
        rect.sizeDelta = new Vector2(length, rect.sizeDelta.y);
    }
}
