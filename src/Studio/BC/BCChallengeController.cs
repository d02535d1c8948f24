/*
 * Runs the client side of challenge mode over a separate socket server. Api lazily creates one
 * persistent GameObject holding the controller. Enter fetches that server's address, logs in
 * through BCExternalService, and runs its callback once the user-info reply arrives; later calls
 * run it at once. OnServerResponse routes each command reply to battle, skill and popup handlers,
 * and the Cmd and Send methods issue requests whose replies come back through it. Leave
 * disconnects, resets game state and destroys the object.
 */
using Newtonsoft.Json;
using Sfs2X.Entities;
using Sfs2X.Util;
using Studio.Socket;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
	public class BCChallengeController : MonoBehaviour
	{
		static BCChallengeController _api;
		public static BCChallengeController Api
		{
			get
			{
				// Unity's equality treats a destroyed component as null, so this also builds a
				// fresh, uninitialized controller once Leave has destroyed the old one.
				if (_api == null)
				{
					GameObject go = new GameObject("_ChallengeController");
					_api = go.AddComponent<BCChallengeController>();
					DontDestroyOnLoad (go);
				}
				return _api;
			}
		}
		Dictionary<string, object> roomData;
		Dictionary<string, object> loginData;	
		/// <summary>
		/// Set by either CmdEnterChallenge overload and sent by CmdQuickBuy.
		/// </summary>
		int _challengeId;
		/// <summary>
		/// Taken from battle_id in a room-info reply when that key is present.
		/// </summary>
		int _ChallengebattleId;
		bool _isChallengeEnd;

		public void Enter( Action onCompleteAction = null ){
			// The callback is stored even when run immediately, so a later GET_USER_INFO reply
			// runs the most recent one.
			this.onCompleteAction = onCompleteAction;

			if( isInited ){
				if(onCompleteAction != null)
					onCompleteAction();

				return;
			}

			BCViewHelper.Api.ShowLoading();
			BCGameService.Api.GetListChallenge (response => {
				// The list reply carries serverData, from which the address, zone and server id
				// for the login are read.
				ExternalConnectionData data = new ExternalConnectionData( Utils.Get<Dictionary<string, object>>(response, "serverData"));
				Init( data );

			});
		}

		void Init( ExternalConnectionData data){
			// isInited is set before the login finishes, so a second Enter during login runs its
			// callback at once.
			isInited = true;

			BCExternalService.Api.Init (OnServerResponse, OnServerDisconnect);
			BCViewHelper.Api.ShowLoading();
			BCExternalService.Api.LoginRaw(data.ip, data.port, data.zone, data.serverId);
		}

		Action onCompleteAction;
		bool isInited;
		void OnServerResponse( string cmd, Dictionary<string, object> data, Action<Dictionary<string,object>> onCallComplete )
		{
			// Any nonzero ec stops handling: es is used as a localization key for the error box
			// and the command's own case never runs.
			int ec = Utils.Get<int>(data, "ec");

			if(ec != 0)
			{
				string es = Utils.Get<string>(data, "es");
			
				BCViewHelper.Api.HideLoading();
				BCViewHelper.Api.ShowMessageBox( LanguageManager.api.GetKey(es) );

				return;
			}

			switch (cmd) {
			case BCExternalEvent.GET_USER_INFO:
				{
					// The user-info reply ends the login: it updates the socket keys, sets the
					// lobby to challenge mode and only then runs Enter's callback.
					BCExternalService.Api.ChangeSecretKeys( data );

					BCConfig.Api.LobbyState = GAME_STATE.CHALLENGE;

					BCGameService.Api.ExtendServerJoined(2);

					if(onCompleteAction != null)
						onCompleteAction();
				}
				break;

			case BCExternalEvent.GET_LIST_CHALLENGE:
				// Loading is hidden only if the shown popup has a BCChallengeView.
				BCViewHelper.Api.Popup.Show("ChallengeView", go => {
					BCChallengeView view = go.GetComponent<BCChallengeView>();
					if( view != null ){
						ChallengeActiveData activeData = new ChallengeActiveData(data);
						view.SetData(activeData);

						BCViewHelper.Api.HideLoading();
					}
				});
				break;

			case BCExternalEvent.LOGIN_BATTLE:
				BCConfig.Api.GameBattleData.SetUpBattleData();

				BCBattleController.Api.BattleView.InitBattle();

				BCBattleController.Api.LoginBattle(data);

				// battle_point and num_buy are optional; absent keys leave the current values
				// unchanged.
				if( data.ContainsKey("battle_point") ){
					long battlePoint = Utils.Get<long>(data, "battle_point");
					BCBattleController.Api.ChangeBattlePoint(battlePoint);
				}
				if( data.ContainsKey("num_buy") ){
					BCConfig.Api.M_ChallengeQuickBuyNumber = Utils.Get<int>(data, "num_buy");
				}
				BCViewHelper.Api.HideLoading();

				break;

			case BCExternalEvent.CHALLENGE_ROOM_INFO:
				BCBattleController.Api.ChallengeRoomInfo(data);

				if( data.ContainsKey("battle_id") )
					_ChallengebattleId = Utils.Get<int>(data, "battle_id");

				break;
				
			case BCExternalEvent.CHALLENGE_USER_FIRE:
				BCBattleController.Api.UserFireResponse (data);
				break;	

			case BCExternalEvent.CHALLENGE_USER_FIRE_SKILL:
				SkillController.Api.FireSkillResponse (data);
				break;

			case BCExternalEvent.CHALLENGE_USER_CATCH_FISH:
				BCBattleController.Api.CatchFishResponse (data);
				break;
			
			case BCExternalEvent.CHALLENGE_USER_CATCH_SPECIAL_FISH:
				BCBattleController.Api.CatchSpecialFishResponse (data);
				break;

			case BCExternalEvent.CHALLENGE_USE_SKILL_CATCH_FISH:
				BCBattleController.Api.SkillCatchFishResponse(data);
				break;

			case BCExternalEvent.CHALLENGE_UPDATE_RESOURCE:
				BCBattleController.Api.UpdateUserResourceResponse (data);
				break;

			case BCExternalEvent.CHALLENGE_BATTLE_END:
				// Closing the end view resets _isChallengeEnd and calls Leave, which disconnects
				// and destroys this controller.
				BCViewHelper.Api.PopupNotify.Show("EndChallengeView", go => {

					EndChallengeView endChallengeView = go.GetComponent<EndChallengeView>();

					int rank = Utils.Get<int>(data, "rank");
					long battlePoint = Utils.Get<long>(data, "battle_point");

					endChallengeView.InitEndChallengeView(
						battlePoint,
						rank,
						() => {
							_isChallengeEnd = false;
							Leave();
						}
					);

					BCViewHelper.Api.HideLoading();
				});

				break;

			case BCExternalEvent.CHALLENGE_QUICK_BUY:
				if( data.ContainsKey("battle_gold") ){
					long battleGold = Utils.Get<long>(data, "battle_gold");
					BCBattleController.Api.UpdateMyselfGold(battleGold);
				}
				if( data.ContainsKey("num_buy") ){
					BCConfig.Api.M_ChallengeQuickBuyNumber = Utils.Get<int>(data, "num_buy");
				}
				break;

			case BCExternalEvent.CHALLENGE_BATTLE_INFO:
				BCBattleController.Api.ChallengeRoomInfo(data);
				break;

			case BCExternalEvent.CHALLENGE_USER_CHAT:
				BCBattleController.Api.ShowChatBox(data);
				break;

			case BCExternalEvent.CHALLENGE_USER_QUIT_BATTLE:
				// Runs the callback stored by QuitBattleChallenge, if any.
				if(OnQuitComplete != null)
					OnQuitComplete();
				break;

			default:
				// Any other command goes to the battle controller together with its completion
				// callback.
				if(BCBattleController.Api != null)
					BCBattleController.Api.OnServerResponse (cmd, data, onCallComplete);
				break;
			}
		}

		public int GetChallengeID() {
			return _challengeId;
		}

		public int GetChallengeBattleID() {
			return _ChallengebattleId;
		}

		void OnServerDisconnect( string type, string reason )
		{
			// An empty reason becomes the unknown reason, and the upper-cased reason is appended
			// to the message key.
			if( string.IsNullOrEmpty(reason) )
				reason = ClientDisconnectionReason.UNKNOWN;

			BCViewHelper.Api.HideLoading();
			BCConfig.Api.GameState = GAME_STATE.LOBBY;
			BCConfig.Api.LobbyState = GAME_STATE.LOBBY;

			if( BCBattleController.Api != null ){
				BCViewHelper.Api.ShowBattle(false, null, "Central");
				BCViewHelper.Api.Main.Show("Central");
			}

			// Leave is handed to the message box as its callback rather than called here.
			BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CONNECTION_" + reason.ToUpper()), Leave);

			DebugX.LogError("OnServerDisconnect");
		}

		public void Leave()
		{
			// Clearing isInited makes the next Enter fetch the server and log in again.
			isInited = false;
			BCExternalService.Api.Disconnect();
			BCViewHelper.Api.Popup.Hide("ChallengeView", false, false);

			BCGameService.Api.ExtendServerLeft(2);

			BCConfig.Api.GameState = GAME_STATE.LOBBY;
			BCConfig.Api.LobbyState = GAME_STATE.LOBBY;

			DestroyObject(gameObject);
		}

		public void LeaveBattle() {
			CmdGetListChallenge();
		}

		/// <summary>
		/// Sends the quit, requests the challenge list through LeaveBattle and returns to lobby
		/// state right away; onComplete is kept in OnQuitComplete and run by the quit reply's case
		/// in OnServerResponse.
		/// </summary>
		public void QuitBattleChallenge( Action onComplete = null ){
			BCExternalService.Api.SendRequest(BCExternalEvent.CHALLENGE_USER_QUIT_BATTLE);

			LeaveBattle();

			BCConfig.Api.GameState = GAME_STATE.LOBBY;
			BCConfig.Api.LobbyState = GAME_STATE.LOBBY;

			BCViewHelper.Api.HideLoading();

			OnQuitComplete = onComplete;
		}

		public Action OnQuitComplete;

		public void CmdGetListChallenge() {
			BCViewHelper.Api.ShowLoading();

			BCExternalService.Api.SendRequest(BCExternalEvent.GET_LIST_CHALLENGE);
		}

		public void SendFire(List<float> angleList, int bulletMultiple, int gunID, int lockedFishId, List<int> listID)
		{
			// Each angle is scaled in place by the view factor for the player's station, so the
			// caller's list holds the scaled values afterwards.
			for (int i = 0; i < angleList.Count; i++) {
				angleList[i] = angleList[i] * BCBattleController.Api.GetAngleView (BCBattleController.Api.MySelfInfo.StationId);
			}

			BCExternalService.Api.SendRequest(BCExternalEvent.CHALLENGE_USER_FIRE, "GunID", gunID,
				"BulletMultiple", bulletMultiple,
				"Angle", angleList,
				"LockedFishID", lockedFishId
			);

		}

		public void AddCatchFish( List<int> listFishId, int bulletMultiple, int gunID, int bulletID  )
		{
			// Catch records are only buffered here, grouped per gun in the battle controller's
			// list; no request is sent. Null or empty fish lists, or a missing battle controller
			// or list, are ignored.
			if (listFishId != null && listFishId.Count > 0 && BCBattleController.Api != null && BCBattleController.Api.ListCatchedFishBaseOnGunID != null)
			{
				Dictionary<string, object> catchFishData = new Dictionary<string, object>()
				{
					{"ListFishID", listFishId},
					{"BulletMultiple", bulletMultiple},
					{"skill_effect_list", SkillController.Api.SkillEffectList()}
				};

				Dictionary<string, object> findDataToCatch = BCBattleController.Api.ListCatchedFishBaseOnGunID.Find(x => Utils.Get<int>(x, "GunID") == gunID);

				// A new entry is keyed by the gunID argument, so later lookups by gunID find it.
				if (findDataToCatch == null) {
					findDataToCatch = new Dictionary<string, object>() {
						{"GunID", gunID},
						{"ListFish", new List<object>()}
					};

					BCBattleController.Api.ListCatchedFishBaseOnGunID.Add(findDataToCatch);
				}

				List<object> lstFishTemp = Utils.Get<List<object>>(findDataToCatch, "ListFish");
				if (lstFishTemp == null) {
					lstFishTemp = new List<object> ();
				}
				lstFishTemp.Add(catchFishData);
			}
		}

		public void SendCatchSpecialFish(int fishId, int effectID, List<int> ids, int gunID)
		{
			// Nothing is sent without at least one target id.
			if ( ids != null && ids.Count > 0)
			{
				BCExternalService.Api.SendRequest(BCExternalEvent.CHALLENGE_USER_CATCH_SPECIAL_FISH, 
					"FishID", fishId,
					"effect_id", effectID, 
					"ids", ids,
					"GunID", gunID
				);
			}
		}

		public void UserFireSkill(float angle, float posX, float posY, int gunID, int skillId) {

			BCExternalService.Api.SendRequest(BCExternalEvent.CHALLENGE_USER_FIRE_SKILL,
				"Angle", angle,
				"PosX", posX,
				"PosY", posY,
				"GunID", gunID,
				"SkillID", skillId
			);
		}

		public void SendSkillCatchFish(int skillId, int gunID, List<int> listFish) {
			if ( listFish != null && listFish.Count > 0) {
				// Hit effects play only for ids present in FishManager, but the request still
				// carries every id.
				foreach (int i in listFish) {
					if (BCBattleController.Api.FishManager.ContainsKey (i)) {
						BCBattleController.Api.FishManager [i].PlayBulletHit();
					}
				}

				BCExternalService.Api.SendRequest(BCExternalEvent.CHALLENGE_USE_SKILL_CATCH_FISH,
					"GunID", gunID,
					"SkillID", skillId,
					"ListFish", listFish.ToListObject()
				);
			}
		}

		public void SendChangeWing( int id ){
			// No request is sent when the wing is already active; an unowned wing shows a message
			// instead.
			if (id == BCModel.Api.Player.InfoBase.Active_Wing) {
				return;
			}

			if (BCModel.Api.Player.InfoBase.WingActiveList.ContainsKey (id)) {
				BCExternalService.Api.SendRequest (BCExternalEvent.CHANGE_WING, 
					"id", id
				);
			} else {
				BCViewHelper.Api.ShowMessageBox (LanguageManager.api.GetKey ("ID_GUI_NO_WING"));
			}
		}

		public void SendChat( Action<Dictionary<string,object>> onComplete, int chatID)
		{
			// The reply is passed straight to onComplete, which must not be null.
			BCExternalService.Api.SendRequest( (data) =>{
				onComplete(data);
			}, BCExternalEvent.CHALLENGE_USER_CHAT,
				"id", chatID
			);
		}

		public void CmdQuickBuy(){
			BCExternalService.Api.SendRequest(BCExternalEvent.CHALLENGE_QUICK_BUY,
				"id", GetChallengeID()
			);
		}

		public void CmdRegisterChallenge(int id, Action<Dictionary<string,object>> onCompleteAction){
			BCViewHelper.Api.ShowLoading();

			BCExternalService.Api.SendRequest( onCompleteAction, BCExternalEvent.CHALLENGE_REGISTER, "id", id );
		}

		/// <summary>
		/// Both overloads record the challenge id and switch to challenge state first, and send
		/// CHALLENGE_ENTER only from the battle view's show callback, after that view has been
		/// shown.
		/// </summary>
		public void CmdEnterChallenge( ChallengeData data ){
			BCViewHelper.Api.ShowLoading();
			_challengeId = data.Id;
			BCConfig.Api.GameState = GAME_STATE.CHALLENGE;
			BCViewHelper.Api.ShowBattle(true, go => {
				BCExternalService.Api.SendRequest(BCExternalEvent.CHALLENGE_ENTER, "id", data.Id);
			});
		}

		public void CmdEnterChallenge( int challengeId ){
			_challengeId = challengeId;
			BCViewHelper.Api.ShowLoading();
			BCConfig.Api.GameState = GAME_STATE.CHALLENGE;
			BCViewHelper.Api.BattleCanvasGo.SetActive(true);
			// This overload also shows the battle canvas, hides the central main view and closes
			// the challenge list popup before entering.
			BCViewHelper.Api.Main.Hide("Central", false, false);
			BCViewHelper.Api.Battle.Show("Battle", dataResponse => {
				BCViewHelper.Api.Popup.Hide("ChallengeView",false,false);
				BCExternalService.Api.SendRequest(BCExternalEvent.CHALLENGE_ENTER, "id", challengeId);
			}, true, null, true, false);
		}

		public void CmdGetChallengeLeaderboard(int id, Action<Dictionary<string,object>> onCompleteAction){
			// BCChallengeDetailView hides the loading shown here from its reply handler.
			BCViewHelper.Api.ShowLoading();
			BCExternalService.Api.SendRequest( onCompleteAction, BCExternalEvent.CHALLENGE_GET_LEADERBOARD, "id", id );
		}
	}
}
