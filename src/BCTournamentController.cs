/*
 * Lazy singleton that runs a tournament session over the external socket. Enter fetches the
 * challenge list to learn the server, then logs in and routes every reply through
 * OnServerResponse. The GET_USER_INFO reply completes the entry; CmdEnterTournament then opens the
 * battle and asks to join. QuitBattleTournament or a disconnect ends in Leave, which resets the
 * lobby state. Stored callbacks carry completion from request to reply. Replies with a nonzero ec
 * show a message and stop; commands not handled here go to the battle controller.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Util;
using Studio;
using Studio.BC;

public class BCTournamentController
{
    private static BCTournamentController _api;
    public static BCTournamentController Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCTournamentController();
            }
            return _api;
        }
    }

    public BCTournamentViewController TournamentViewController;
    public BCTournamentFloatViewController TournamentFloatViewController;

    /// <summary>
    /// This is set at the start of Enter, not when the login succeeds. A second Enter during login
    /// runs its onComplete at once and leaves _onEnterComplete as it was.
    /// </summary>
    private bool _isInit;
    private int _tournamentId;
    private int _tournamentType;
    private Action _onEnterComplete;
    private Action _onQuitComplete;

    public bool IsInit()
    {
        return _isInit;
    }

    /// <summary>
    /// The type of the tournament joined last: the key of the data config's "tournaments".
    /// </summary>
    public int GetTournamentType()
    {
        return _tournamentType;
    }

    public void SetJoinTournament(int tournamentId, int tournamentType)
    {
        _tournamentId = tournamentId;
        _tournamentType = tournamentType;
    }

    /// <summary>
    /// Logs into the external (challenge/tournament) server, whose address comes with the lobby's
    /// challenge list ("serverData"); once in, the floating tournament panel shows and onComplete
    /// runs. Already in: onComplete runs at once.
    /// </summary>
    public void Enter(Action onComplete)
    {
        if (_isInit)
        {
            if (onComplete != null) onComplete();
            return;
        }

        _onEnterComplete = onComplete;
        _isInit = true;
        BCViewHelper.Api.ShowLoading();
        BCGameService.Api.GetListChallenge(response =>
        {
            // The server's ip, port, zone and id come from the challenge list's "serverData"
            // entry.
            var data = new ExternalConnectionData(Utils.Get<Dictionary<string, object>>(response, "serverData"));
            // Init registers the reply and disconnect handlers before LoginRaw, so the first reply
            // is routed here.
            BCExternalService.Api.Init(OnServerResponse, OnServerDisconnect);
            BCExternalService.Api.LoginRaw(data.ip, data.port, data.zone, data.serverId);
        });
    }

    /// <summary>
    /// TOURNAMENT_ENTER goes once the battle view has shown, so LOGIN_BATTLE finds it ready.
    /// </summary>
    public void CmdEnterTournament(int tournamentId, int tournamentType)
    {
        SetJoinTournament(tournamentId, tournamentType);
        BCViewHelper.Api.ShowLoading();
        BCViewHelper.Api.ShowBattle(true, go =>
        {
            BCExternalService.Api.SendRequest("TOURNAMENT_ENTER", "id", tournamentId, "type", tournamentType);
        }, "Central");
    }

    /// <summary>
    /// Leaves the tournament's battle; onComplete runs on the server's reply, once the battle is
    /// down and the tournament left.
    /// </summary>
    public void QuitBattleTournament(Action onComplete)
    {
        _onQuitComplete = onComplete;
        // The id is the one stored by the last SetJoinTournament.
        BCExternalService.Api.SendRequest("TOURNAMENT_USER_QUIT_BATTLE", "id", _tournamentId);
    }

    /// <summary>
    /// The challenge's quick buy, naming the tournament entered.
    /// </summary>
    public void CmdQuickBuy()
    {
        // Uses the id of the tournament last joined or entered.
        BCExternalService.Api.SendRequest(BCExternalEvent.CHALLENGE_QUICK_BUY, "id", _tournamentId);
    }

    public void Leave()
    {
        _isInit = false;
        // The order is: socket closed, panel hidden, ExtendServerLeft(2) paired with the
        // ExtendServerJoined(2) done on GET_USER_INFO, then both states back to LOBBY.
        BCExternalService.Api.Disconnect();
        BCViewHelper.Api.Popup.Hide("TournamentFloatView", false, false);
        BCGameService.Api.ExtendServerLeft(2);
        BCConfig.Api.GameState = GAME_STATE.LOBBY;
        BCConfig.Api.LobbyState = GAME_STATE.LOBBY;
    }

    private void OnServerResponse(string cmd, Dictionary<string, object> data, Action<Dictionary<string, object>> onCallComplete)
    {
        // Any nonzero ec hides the loading, shows the localized "es" key, and skips the command's
        // own handling. An error reply to a quit therefore never runs _onQuitComplete.
        if (Utils.Get<int>(data, "ec") != 0)
        {
            BCViewHelper.Api.HideLoading();
            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(Utils.Get<string>(data, "es")));
            return;
        }

        var battle = BCBattleController.Api;
        switch (cmd)
        {
            case BCExternalEvent.GET_USER_INFO:
                // The secret keys are switched from this reply before anything else is sent.
                BCExternalService.Api.ChangeSecretKeys(data);
                BCConfig.Api.LobbyState = GAME_STATE.TOURNAMENT;
                BCGameService.Api.ExtendServerJoined(2);
                BCViewHelper.Api.HideLoading();
                // The panel registers itself as TournamentFloatViewController when it shows.
                BCViewHelper.Api.Popup.Show("TournamentFloatView", go =>
                {
                    // onEnterComplete runs only after the panel has shown.
                    if (_onEnterComplete != null) _onEnterComplete();
                });
                break;

            case BCExternalEvent.LOGIN_BATTLE:
                // Battle data is set up before InitBattle and LoginBattle, which come after it.
                BCConfig.Api.GameBattleData.SetUpBattleData();
                battle.BattleView.InitBattle();
                battle.LoginBattle(data);
                // battle_point and num_buy are optional and applied only when present.
                if (data.ContainsKey("battle_point")) battle.ChangeBattlePoint(Utils.Get<long>(data, "battle_point"));
                if (data.ContainsKey("num_buy")) BCConfig.Api.M_ChallengeQuickBuyNumber = Utils.Get<int>(data, "num_buy");
                // The class label's key is built from the stored tournament type, e.g. type 2
                // gives ID_GUI_TOURNAMENT_CLASS_2.
                battle.ChangeTournamentClassText(LanguageManager.api.GetKey("ID_GUI_TOURNAMENT_CLASS_" + _tournamentType));
                BCViewHelper.Api.HideLoading();
                break;

            // Room info and battle info go to one handler.
            case BCExternalEvent.CHALLENGE_ROOM_INFO:
            case BCExternalEvent.CHALLENGE_BATTLE_INFO:
                // Its "rank" is the player's place in the tournament.
                battle.ChallengeRoomInfo(data);
                break;

            case BCExternalEvent.CHALLENGE_USER_FIRE:
                battle.UserFireResponse(data);
                break;

            case BCExternalEvent.CHALLENGE_USER_CATCH_FISH:
                battle.CatchFishResponse(data);
                break;

            case BCExternalEvent.CHALLENGE_UPDATE_RESOURCE:
                battle.UpdateUserResourceResponse(data);
                break;

            case BCExternalEvent.CHALLENGE_QUICK_BUY:
                if (data.ContainsKey("battle_gold")) battle.UpdateMyselfGold(Utils.Get<long>(data, "battle_gold"));
                if (data.ContainsKey("num_buy")) BCConfig.Api.M_ChallengeQuickBuyNumber = Utils.Get<int>(data, "num_buy");
                break;

            case "TOURNAMENT_USER_QUIT_BATTLE":
                // The battle is hidden, the session left, and the quit callback run, then cleared
                // so a repeated reply doesn't run it twice.
                BCViewHelper.Api.ShowBattle(false, null, "Central");
                Leave();
                if (_onQuitComplete != null) _onQuitComplete();
                _onQuitComplete = null;
                break;

            default:
                // Everything not handled above goes to the battle controller, if there is one.
                if (battle != null) battle.OnServerResponse(cmd, data, onCallComplete);
                break;
        }
    }

    private void OnServerDisconnect(string type, string reason)
    {
        // An empty reason becomes UNKNOWN, so the message key always ends in a name.
        if (string.IsNullOrEmpty(reason)) reason = ClientDisconnectionReason.UNKNOWN;
        BCViewHelper.Api.HideLoading();
        if (BCBattleController.Api != null)
        {
            BCViewHelper.Api.ShowBattle(false, null, "Central");
        }
        // Leave is passed to the message box, so the session ends when the message is dismissed.
        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CONNECTION_" + reason.ToUpper()), Leave);
    }
}
