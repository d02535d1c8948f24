// Stand-in for Sfs2X.Requests.JoinRoomRequest (SmartFoxServer 2X client): joins a room by name.
namespace Sfs2X.Requests
{
    public class JoinRoomRequest : BaseRequest
    {
        public JoinRoomRequest(object id, string pass = null, int? roomIdToLeave = null) : base("join")
        {
            Fields.PutUtfString("room", id.ToString());
            if (roomIdToLeave != null)
            {
                Fields.PutInt("leave", roomIdToLeave.Value);
            }
        }
    }
}
