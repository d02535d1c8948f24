/*
 * Popup for choosing how many of one shop item to buy. SetData and SetSkillData both pass into
 * Show, which wires the buttons and sets the slider's range and start value. The slider's change
 * handler keeps _quantity and its label in step. OK hides the popup and then hands _quantity to
 * OnClickOKAction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Studio.BC;

/// <summary>
/// Popup to buy a quantity of one shop item; OnClickOKAction gets the chosen quantity.
/// </summary>
public class BCBuyItemView : MonoBehaviour
{
    public Action<int> OnClickOKAction;

    public Text txtTitle;
    public Image imgItem;
    public Text txtItemName;
    public Slider sliderQuantity;
    public Text txtCurrentQuantity;
    public Button btnAdd;
    public Button btnMinus;
    public Button btnOK;
    public Button CloseButton;

    private int _quantity;
    private int _step = 1;

    public void SetData(ShopItemData item, string title)
    {
        Show(item, title, 1, 1, BCConfig.Api.MaxBuyQuantity);
    }

    /// <summary>
    /// Skill cards: needQuantity missing, numberItemRequire cards per cast, at most maxQuantity.
    /// </summary>
    public void SetSkillData(ShopItemData item, int needQuantity, int numberItemRequire, int maxQuantity, string title)
    {
        // Mathf.Max keeps the top of the range at least needQuantity. For example, needQuantity 5
        // and maxQuantity 3 give a 5..5 range, so the slider can never offer less than what is
        // missing.
        Show(item, title, needQuantity, numberItemRequire, Mathf.Max(needQuantity, maxQuantity));
    }

    /// <summary>
    /// The quantity starts at the least one and goes up or down by step.
    /// </summary>
    private void Show(ShopItemData item, string title, int quantity, int step, int maxQuantity)
    {
        txtTitle.text = title;
        txtItemName.text = LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + item.LocId);
        BCResource.Api.StartCoroutine(BCResource.Api.LoadAsset2D(item.Asset, (sprite) => imgItem.sprite = sprite));
        _step = step;
        // Add and minus move by _step but clamp to the slider's range. With _quantity 7, step 3
        // and max 9, add gives 9, not 10. Setting the value goes through OnValueChanged, which
        // updates _quantity.
        BCUtils.AddClickListener(btnAdd, GetType().Name, () => sliderQuantity.value = Mathf.Min(_quantity + _step, sliderQuantity.maxValue));
        BCUtils.AddClickListener(btnMinus, GetType().Name, () => sliderQuantity.value = Mathf.Max(_quantity - _step, sliderQuantity.minValue));
        BCUtils.AddClickListener(btnOK, GetType().Name, OnClickOK);
        BCUtils.AddClickListener(CloseButton, GetType().Name, OnClickClose);

        // Listeners are cleared before adding, so showing the popup again doesn't stack a second
        // OnValueChanged.
        sliderQuantity.onValueChanged.RemoveAllListeners();
        sliderQuantity.onValueChanged.AddListener(OnValueChanged);
        sliderQuantity.minValue = quantity;
        sliderQuantity.maxValue = maxQuantity;
        sliderQuantity.value = quantity;
        // This is called directly because assigning a slider the value it already holds raises no
        // change event. Without it, _quantity and the label could keep the previous popup's
        // number.
        OnValueChanged(quantity);
    }

    private void OnValueChanged(float value)
    {
        // The cast drops any fraction the slider reports.
        _quantity = (int)value;
        txtCurrentQuantity.text = _quantity.ToString();
    }

    private void OnClickOK()
    {
        // The handler is read before the popup is hidden, and the chosen quantity is passed after
        // hiding.
        var onClickOK = OnClickOKAction;
        OnClickClose();
        if (onClickOK != null)
        {
            onClickOK(_quantity);
        }
    }

    private void OnClickClose()
    {
        BCViewHelper.Api.PopupNotify.Hide("BuyItemView");
    }
}
