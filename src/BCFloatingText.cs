/*
 * Writes a signed amount such as "+500" to the attached Text, tints it from an HTML color string
 * when that string parses, and activates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BCFloatingText : MonoBehaviour
{
    Text txt;

    public void SetData(long addValue, string mark="+",string colorString="#26FF66FF")
    {
        txt = gameObject.GetComponent<Text>();
        if (txt == null)
        {
            return;
        }
        Color color;
        // An unparsable color string leaves the Text's current color.
        if (ColorUtility.TryParseHtmlString(colorString, out color))
        {
            txt.color = color;
        }
        
        txt.text = mark + addValue;
        gameObject.SetActive(true);
    }
}
