using System;
using System.Collections.Generic;
using Studio.BC;

/// <summary>
/// What a shot, a catch, a quit or a purchase does in the current battle mode (battle, challenge,
/// tournament or PK). SetUpBattleData fills the actions when a battle logs in; callers test an
/// action for null before they call it.
/// </summary>
public class GameBattleData
{
    public bool isBuyMore;
    public bool isUseAmmo;

    /// <summary>
    /// Angles, bullet multiple, gun id, locked fish id, local bullet ids.
    /// </summary>
    public Action<List<float>, int, int, int, List<int>> SendUserFire;

    /// <summary>
    /// Fish ids hit by one net, bullet multiple, gun id, bullet id.
    /// </summary>
    public Action<List<int>, int, int, int> AddCatchFish;

    /// <summary>
    /// Special fish id, effect id, ids of the fish it takes, gun id.
    /// </summary>
    public Action<int, int, List<int>, int> SendCatchSpecialFish;

    /// <summary>
    /// Angle, target x, target y, gun id, skill id.
    /// </summary>
    public Action<float, float, float, int, int> SendFireSkill;

    /// <summary>
    /// Skill id, bullet id, ids of the fish the skill hit.
    /// </summary>
    public Action<int, int, List<int>> SendSkillCatchFish;

    public Action<GunKindInfo, bool, List<BuyMoreData>> NotEnoughMoneyAction;

    /// <summary>
    /// Leaves the battle; the action passed in runs once the server confirms.
    /// </summary>
    public Action<Action> QuitBattle;

    /// <summary>
    /// The normal battle: shots cost gold, checked before each shot; running short offers the
    /// gem shop.
    /// </summary>
    public void SetUpBattleData()
    {
        if (BCConfig.Api.GameState == GAME_STATE.CHALLENGE)
        {
            SetUpChallengeData();
            return;
        }
        if (BCConfig.Api.GameState == GAME_STATE.TOURNAMENT)
        {
            SetUpTournamentData();
            return;
        }
        if (BCConfig.Api.GameState == GAME_STATE.PK)
        {
            SetUpPKData();
            return;
        }
        var battle = BCBattleController.Api;
        isBuyMore = true;
        isUseAmmo = false;
        SendUserFire = battle.SendUserFire;
        AddCatchFish = battle.AddCatchFish;
        SendCatchSpecialFish = battle.SendCatchSpecialFish;
        SendFireSkill = battle.UserFireSkill;
        SendSkillCatchFish = battle.SendSkillCatchFish;
        NotEnoughMoneyAction = battle.ShowNotEnoughMoneyBox;
        QuitBattle = battle.QuitBattle;
    }

    /// <summary>
    /// A challenge: everything goes through the external connection; running short of battle
    /// gold offers the challenge's quick buy.
    /// </summary>
    private void SetUpChallengeData()
    {
        var challenge = BCChallengeController.Api;
        isBuyMore = true;
        isUseAmmo = false;
        SendUserFire = challenge.SendFire;
        AddCatchFish = challenge.AddCatchFish;
        SendCatchSpecialFish = challenge.SendCatchSpecialFish;
        SendFireSkill = challenge.UserFireSkill;
        SendSkillCatchFish = challenge.SendSkillCatchFish;
        NotEnoughMoneyAction = BCBattleController.Api.ShowQuickBuy;
        // The quit reply tears the battle down to the lobby (the challenge list is asked again).
        QuitBattle = onComplete => challenge.QuitBattleChallenge(() =>
        {
            BCViewHelper.Api.ShowBattle(false, null, "Central");
            if (onComplete != null) onComplete();
        });
    }

    /// <summary>
    /// A tournament: played as a challenge on the external connection (its quick buy from the
    /// tournament's type); quitting leaves the tournament.
    /// </summary>
    private void SetUpTournamentData()
    {
        SetUpChallengeData();
        QuitBattle = onComplete => BCTournamentController.Api.QuitBattleTournament(onComplete);
    }

    /// <summary>
    /// A PK match, on the lobby connection: shots spend the match's bullets (the Gold field), none
    /// can be bought.
    /// </summary>
    private void SetUpPKData()
    {
        var pk = BCPKController.Api;
        isBuyMore = false;
        isUseAmmo = true;
        SendUserFire = pk.SendFire;
        AddCatchFish = BCBattleController.Api.AddCatchFish;
        SendCatchSpecialFish = null;
        SendFireSkill = null;
        SendSkillCatchFish = null;
        NotEnoughMoneyAction = null;
        QuitBattle = pk.QuitMatch;
    }
}
