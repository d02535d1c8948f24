using System;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One event's tab in BCEventView; Type is the event type and OnClickAction gets the tab.
/// </summary>
public class BCEventTabView : MonoBehaviour
{
    public GameObject NotifyGo;
    public GameObject SelectedGo;
    public Text2 txtName;
    public Button TabButton;
    public Action<BCEventTabView> OnClickAction;
    public int Type;

    private void Awake()
    {
        TabButton.AddClickListener(GetType().Name, () =>
        {
            if (OnClickAction != null)
            {
                OnClickAction(this);
            }
        });
    }

    /// <summary>
    /// The tab is named after the event type ("Tab2"), labelled with the "name" key of the event's
    /// config block, and shows its notify badge while the event has a gift to receive.
    /// </summary>
    public void SetData(EventData data)
    {
        Type = data.EventType;
        name = "Tab" + data.EventType;
        txtName.SetLocalize(Utils.Get<string>(data.RawData, "name"));
        NotifyGo.SetActive(data.IsHaveGiftReceive);
    }

    public void EnableSelected(bool isSelected)
    {
        SelectedGo.SetActive(isSelected);
    }
}
