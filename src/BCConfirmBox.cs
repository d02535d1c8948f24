using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message or confirm box: its message in the child "Text" and one child button per choice
/// (e.g. "CloseButton", or "OkButton" and "CancelButton"). A click closes the box, then calls that
/// button's callback.
/// </summary>
public class BCConfirmBox : MonoBehaviour
{
    public void SetText(string childName, string text)
    {
        transform.Find(childName).GetComponent<Text>().text = text;
    }

    public void SetButton(string buttonName, Action onClick)
    {
        transform.Find(buttonName).GetComponent<Button>().onClick.AddListener(() =>
        {
            Destroy(gameObject);
            if (onClick != null)
            {
                onClick();
            }
        });
    }
}
