/*
 * A popup that offers to enter a challenge or tournament. SetData stores the target id, tournament
 * type and register flag, picks the texts, and in tournament state marks the tournament as joined.
 * OnClickEnter first leaves whatever the player is in (demo, battle, tournament battle or
 * minigame), then calls Enter, which routes through the tournament or challenge controller and
 * closes the popup.
 */
using UnityEngine;
using Studio;
using Studio.BC;

public class BCChallengeNotifyView : BaseView {

	int _challengeId;
	int _tournamentType;
	bool _isRegister;

	public Text2 EnterButton;
	public Text2 DescText;

	public void OnClickClose(){
		BCViewHelper.Api.PopupNotify.Hide("ChallengeNotifyView", false, false);
	}

	public override void OnBackFunction ()
	{
		base.OnBackFunction ();
		OnClickClose();
	}

	/// <summary>
	/// A type above zero means a tournament and overrides isRegister for the texts; with type 0,
	/// isRegister false switches to the registration wording and a register-now button.
	/// </summary>
	public void SetData(int challengeId, int type = 0, bool isRegister = true){
		_isRegister = isRegister;
		_challengeId = challengeId;
		_tournamentType = type;
		EnterButton.SetLocalize("ID_GUI_ENTER_NOW");
		if( type > 0 ){
			_tournamentType = type;
			DescText.SetLocalize("ID_MESSAGE_TOURNAMENT_NOTIFY_DESC");
		}
		else {
			if( isRegister ){
				DescText.SetLocalize("ID_MESSAGE_CHALLENGE_NOTIFY_DESC");
			}
			else {
				DescText.SetLocalize("ID_MESSAGE_CHALLENGE_REGISTER_NOTIFY_DESC");
                EnterButton.SetLocalize("ID_GUI_REGISTER_NOW");
			}
		}

		if( BCConfig.Api.TournamentGameState() && BCTournamentController.Api != null ){
			BCTournamentController.Api.SetJoinTournament(_challengeId, _tournamentType);
			if( BCTournamentController.Api.TournamentViewController != null ){
				BCTournamentController.Api.TournamentViewController.ChangeJoinButtonState( EnumTournamentJoinType.Joined );
			}
		}
	}

    public void OnClickEnter() {
        if (BCConfig.Api.DemoGameState()){
            BCViewHelper.Api.ShowBattleDemo(false, null, "Central");
            Enter();
        }
        else if (BCBattleController.Api != null)
        {
            // In a battle, entering waits until QuitBattle has finished and all notify popups are
            // hidden; without a QuitBattle handler an error message is shown and nothing is
            // entered.
            if (BCConfig.Api.GameBattleData.QuitBattle != null)
            {
                BCConfig.Api.GameBattleData.QuitBattle(() =>
                {
                    BCViewHelper.Api.PopupNotify.HideAll(false);
                    Enter();
                });
            }
			else {
				BCViewHelper.Api.ShowMessageBox( LanguageManager.api.GetKey("ID_SERVICE_GET_INFO_ERROR") );
			}
        }
		else if (BCConfig.Api.TournamentGameState() && _tournamentType <= 0 ) {
			BCTournamentController.Api.QuitBattleTournament( () =>{
				Enter();
			});
		}
        else if (BCConfig.Api.MinigameGameState())
        {
            BCConfig.Api.CloseCurrentMinigameView?.Invoke();
            Enter();
        }
        else {
            Enter();
        }
    }

	void Enter(){
		if( _tournamentType > 0 ){
			BCTournamentController.Api.Enter(() => {
				BCConfig.Api.GameState = GAME_STATE.TOURNAMENT;
				if( BCTournamentController.Api.TournamentFloatViewController != null ){
					BCTournamentController.Api.CmdEnterTournament( _challengeId, _tournamentType );
				}
                OnClickClose();
			});
		}
		else {
			BCChallengeController.Api.Enter(() => {
				BCViewHelper.Api.ShowLoading();
				// A registered player enters the challenge directly; otherwise only the challenge
				// list is requested.
				if( _isRegister ){
					BCViewHelper.Api.PopupNotify.HideAll(false);
					BCChallengeController.Api.CmdEnterChallenge( _challengeId );
				}
				else {
					BCChallengeController.Api.CmdGetListChallenge();
				}
                OnClickClose();
			});
		}
	}
}
