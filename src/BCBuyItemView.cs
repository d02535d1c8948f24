using System;
using UnityEngine;

/// <summary>
/// Popup to buy a quantity of one shop item; OnClickOKAction gets the chosen quantity.
/// </summary>
public class BCBuyItemView : MonoBehaviour
{
    public Action<int> OnClickOKAction;

    public void SetData(ShopItemData item, string title)
    {
        // TODO: popups
    }

    /// <summary>
    /// Skill cards: needQuantity missing, numberItemRequire cards per cast, at most maxQuantity.
    /// </summary>
    public void SetSkillData(ShopItemData item, int needQuantity, int numberItemRequire, int maxQuantity, string title)
    {
        // TODO: popups
    }
}
