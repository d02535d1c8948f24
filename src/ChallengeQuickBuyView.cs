using System;
using System.Collections.Generic;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup ("ChallengeQuickBuyView") to buy more gold or ammo in a challenge; onClose runs when it
/// closes.
/// </summary>
public class ChallengeQuickBuyView : MonoBehaviour
{
    public Text txtReceive;
    public Text txtCost;
    public Image iconCost;

    private Action _onClose;

    /// <summary>
    /// Offers the pack of the next buy (its time_buy follows the buys made so far, the last pack
    /// once they run out): what it gives, gold or ammo, and its price.
    /// </summary>
    public void InitQuickBuy(List<BuyMoreData> buyMoreList, bool isUseAmmo, Action onClose)
    {
        _onClose = onClose;
        var pack = buyMoreList.Find(x => x.TimeBuy == BCConfig.Api.M_ChallengeQuickBuyNumber + 1) ?? buyMoreList[buyMoreList.Count - 1];
        txtReceive.text = Utils.ToMoneyFormat(isUseAmmo ? pack.BulletReceive : pack.GoldBattleReceive);
        txtCost.text = Utils.ToMoneyFormat(pack.Cost);
        iconCost.GetComponent<ImageUIHelper>().SetSprite("h_icon_" + pack.CostCurrency, false);
    }

    /// <summary>
    /// Buys (for the tournament entered, in a tournament) and closes; the reply brings the new battle
    /// gold, so onClose (which checks it) does not run.
    /// </summary>
    public void OnClickBuy()
    {
        if (BCConfig.Api.TournamentGameState())
        {
            BCTournamentController.Api.CmdQuickBuy();
        }
        else
        {
            BCChallengeController.Api.CmdQuickBuy();
        }
        BCViewHelper.Api.Popup.Hide("ChallengeQuickBuyView", false, false);
    }

    public void OnClickClose()
    {
        BCViewHelper.Api.Popup.Hide("ChallengeQuickBuyView", false, false);
        if (_onClose != null) _onClose();
    }
}
