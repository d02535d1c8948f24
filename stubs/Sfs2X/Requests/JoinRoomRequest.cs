// Stand-in for Sfs2X.Requests.JoinRoomRequest (SmartFoxServer 2X client): joins a room by name or id.
namespace Sfs2X.Requests
{
    public class JoinRoomRequest : BaseRequest
    {
        public JoinRoomRequest(object id, string pass = null, int? roomIdToLeave = null) : base("join")
        {
            if (id is int roomId)
            {
                Fields.PutInt("room", roomId);
            }
            else
            {
                Fields.PutUtfString("room", id.ToString());
            }
            if (!string.IsNullOrEmpty(pass))
            {
                Fields.PutUtfString("pass", pass);
            }
            if (roomIdToLeave != null)
            {
                Fields.PutInt("leave", roomIdToLeave.Value);
            }
        }
    }
}
