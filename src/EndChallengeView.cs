using System;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup ("EndChallengeView") with the result of a challenge battle; onClose runs when it closes.
/// </summary>
public class EndChallengeView : MonoBehaviour
{
    public Text txtRank;
    public Text txtPoint;

    private Action _onClose;

    public void InitEndChallengeView(long battlePoint, int rank, Action onClose)
    {
        _onClose = onClose;
        txtRank.text = rank.ToString();
        txtPoint.text = Utils.ToMoneyFormat(battlePoint);
    }

    /// <summary>
    /// The battle is over: it goes, the lobby shows again, then onClose.
    /// </summary>
    public void OnClickClose()
    {
        BCViewHelper.Api.PopupNotify.Hide("EndChallengeView", false, false);
        BCViewHelper.Api.ShowBattle(false, null, "Central");
        if (_onClose != null) _onClose();
    }
}
