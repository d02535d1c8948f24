// Stand-in for Sfs2X.Requests.PrivateMessageRequest (SmartFoxServer 2X client).
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public class PrivateMessageRequest : BaseRequest
    {
        public PrivateMessageRequest(string message, int recipientId, ISFSObject parameters = null) : base("privmsg")
        {
            Fields.PutUtfString("msg", message);
            Fields.PutInt("to", recipientId);
            if (parameters != null)
            {
                Fields.PutSFSObject("params", parameters);
            }
        }
    }
}
