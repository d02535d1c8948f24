/*
 * Sets text, color and font size on the attached Text. The reference is fetched in OnEnable, so
 * SetData needs the object to have been enabled first.
 */
using Studio;
using UnityEngine;
using UnityEngine.UI;

public class BCFlyText : MonoBehaviour
{
    private Text txtFly;

    void OnEnable()
    {
        txtFly = this.GetComponent<Text>();
    }

    public void SetData(string text, Color fontColor, int fontSize)
    {
        txtFly.text = text;
        txtFly.color = fontColor;
        txtFly.fontSize = fontSize;
    }
}
