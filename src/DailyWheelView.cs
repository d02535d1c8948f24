using System.Collections.Generic;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup ("DailyWheelView") of the daily wheel event: the slots of its data ("slots", one item
/// each), the lit slot, a spin button that asks the server for the slot won, and a close button.
/// </summary>
public class DailyWheelView : MonoBehaviour
{
    public BCItemView PrefabSlot;
    public Transform SlotContent;
    public Button SpinButton;
    public Button CloseButton;
    public Text2 txtResult;

    private readonly List<BCItemView> _slots = new List<BCItemView>();

    private void Awake()
    {
        PrefabSlot.gameObject.SetActive(false);
        SpinButton.AddClickListener(GetType().Name, OnClickSpin);
        CloseButton.AddClickListener(GetType().Name, () => BCViewHelper.Api.PopupNotify.Hide("DailyWheelView"));
    }

    public void SetData(Dictionary<string, object> rawData)
    {
        var slots = Utils.Get<List<object>>(rawData, "slots");
        foreach (var slot in _slots)
        {
            slot.gameObject.SetActive(false);
        }
        for (int i = 0; i < slots.Count; i++)
        {
            if (i == _slots.Count)
            {
                var view = Instantiate(PrefabSlot, SlotContent, false);
                view.name = "Slot" + (i + 1);
                _slots.Add(view);
            }
            _slots[i].gameObject.SetActive(true);
            _slots[i].SetData(new ItemData((Dictionary<string, object>)slots[i]), true, false, true);
        }
        txtResult.gameObject.SetActive(false);
        SpinButton.interactable = true;
    }

    /// <summary>
    /// Lights the slot at wheelIndex (counted from 1), the one the wheel's pointer rests on.
    /// </summary>
    public void ActiveWheel(int wheelIndex)
    {
        for (int i = 0; i < _slots.Count; i++)
        {
            _slots[i].EnableSelected(i == wheelIndex - 1);
        }
    }

    /// <summary>
    /// One spin per opening: the reply's "index" is the slot won.
    /// </summary>
    private void OnClickSpin()
    {
        SpinButton.interactable = false;
        BCGameController.Api.SendEventDailyWheelSpin(response =>
        {
            var index = Utils.Get<int>(response, "index");
            ActiveWheel(index);
            txtResult.gameObject.SetActive(true);
            txtResult.SetLocalize("ID_GUI_DAILY_WHEEL_WON", _slots[index - 1].Data.GetItemName());
        });
    }
}
