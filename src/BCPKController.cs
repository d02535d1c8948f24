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
    /// The PK room's pushes: the room found (its snapshot), players joining and leaving it.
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
                // TODO: pk (the match in the battle with GAME_STATE.PK, then back to the lobby)
                break;
        }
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
