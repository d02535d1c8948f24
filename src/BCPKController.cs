using System.Collections.Generic;
using Studio;
using Studio.BC;

public class BCPKController
{
    private static BCPKController _api;
    public static BCPKController Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCPKController();
            }
            return _api;
        }
    }

    public int PKID;
    public BCPKData CurrentPKData;

    private BCPKWaitingRoomView _waitingRoomView;

    /// <summary>
    /// A Central screen that shows later finds PKID set and shows the button itself.
    /// </summary>
    public void ShowPKButton()
    {
        if (BCGameController.Api.CentralView != null)
        {
            BCGameController.Api.CentralView.ShowPKButton(true);
        }
    }

    /// <summary>
    /// Asks the PK server for a room; its reply gives the seconds the finding popup counts down.
    /// </summary>
    public void FindRoom()
    {
        BCPKService.Api.SendRequest((data) =>
        {
            BCViewHelper.Api.Popup.Show("PKFindingRoomView", (go) => go.GetComponent<BCPKFindingRoomView>().SetData(Utils.Get<int>(data, "waitingTime")));
        }, "PK_FIND_ROOM", "id", PKID);
    }

    /// <summary>
    /// The PK room's pushes: the room found (its snapshot), players joining and leaving it; then the
    /// match: its start, our shots, its end, and the battle's other pushes while it lasts.
    /// </summary>
    public void OnServerResponse(string cmd, Dictionary<string, object> data)
    {
        switch (cmd)
        {
            case "PK_JOIN_WAITING_ROOM":
                BCViewHelper.Api.Popup.Hide("PKFindingRoomView", false);
                BCViewHelper.Api.Popup.Show("PKWaitingRoomView", (go) =>
                {
                    _waitingRoomView = go.GetComponent<BCPKWaitingRoomView>();
                    _waitingRoomView.SetData(data);
                });
                break;
            case "PK_USER_JOIN_WAITING":
                if (_waitingRoomView != null)
                {
                    _waitingRoomView.UserJoinWaiting(data);
                }
                break;
            case "PK_USER_LEFT_WAITING":
                if (_waitingRoomView != null)
                {
                    _waitingRoomView.UserLeftWaiting(data);
                }
                break;
            case "PK_START_MATCH":
                // The match's start carries the room: our desk (Gold: the bullets), the others'
                // ("UserInfoInDesk"), the seconds left and the point.
                _waitingRoomView = null;
                BCViewHelper.Api.Popup.Hide("PKWaitingRoomView", false);
                BCConfig.Api.GameState = GAME_STATE.PK;
                BCViewHelper.Api.ShowBattle(true, (go) =>
                {
                    BCConfig.Api.GameBattleData.SetUpBattleData();
                    BCBattleController.Api.BattleView.InitBattle();
                    BCBattleController.Api.LoginBattle(data);
                    BCBattleController.Api.ChallengeRoomInfo(data);
                    BCBattleController.Api.UpdateUserResourceResponse(data);
                }, "Central");
                break;
            case "PK_USER_FIRE":
                BCBattleController.Api.UserFireResponse(data);
                break;
            case "PK_END_MATCH":
                EndMatch();
                break;
            default:
                // The match's other pushes (fish, players) are the battle's.
                if (BCBattleController.Api != null)
                {
                    BCBattleController.Api.OnServerResponse(cmd, data, null);
                }
                break;
        }
    }

    public void SendFire(List<float> angleList, int bulletMultiple, int gunID, int lockedFishId, List<int> listID)
    {
        for (int i = 0; i < angleList.Count; i++)
        {
            angleList[i] = angleList[i] * BCBattleController.Api.GetAngleView(BCBattleController.Api.MySelfInfo.StationId);
        }
        BCPKService.Api.SendRequest(null, "PK_USER_FIRE", "GunID", gunID, "BulletMultiple", bulletMultiple, "Angle", angleList, "LockedFishID", lockedFishId);
    }

    /// <summary>
    /// Leaves the match; the battle goes on the server's reply.
    /// </summary>
    public void QuitMatch(System.Action onComplete)
    {
        BCPKService.Api.SendRequest((data) =>
        {
            EndMatch();
            if (onComplete != null) onComplete();
        }, "PK_USER_QUIT_BATTLE", "id", PKID);
    }

    /// <summary>
    /// The match is over: back to the lobby, and the event's PK button goes (one match per event).
    /// </summary>
    private void EndMatch()
    {
        PKID = 0;
        BCViewHelper.Api.ShowBattle(false, null, "Central");
    }

    /// <summary>
    /// Leaves the finding queue or the waiting room.
    /// </summary>
    public void Leave()
    {
        _waitingRoomView = null;
        BCPKService.Api.SendRequest(null, "PK_LEAVE", "id", PKID);
    }
}
