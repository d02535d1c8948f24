using System;
using System.Collections.Generic;
using Studio.BC;
using UnityEngine;

/// <summary>
/// Popup ("ChallengeQuickBuyView") to buy more gold or ammo in a challenge; onClose runs when it
/// closes.
/// </summary>
public class ChallengeQuickBuyView : MonoBehaviour
{
    public void InitQuickBuy(List<BuyMoreData> buyMoreList, bool isUseAmmo, Action onClose)
    {
        // TODO: challenge
    }
}
