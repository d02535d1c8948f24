// Stand-in for Sfs2X.Requests.PrivateMessageRequest (SmartFoxServer 2X client).
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public class PrivateMessageRequest : BaseRequest
    {
        public PrivateMessageRequest(string message, int recipientId, ISFSObject parameters) : base("privmsg")
        {
            Fields.PutUtfString("msg", message);
            Fields.PutInt("to", recipientId);
            Fields.PutSFSObject("params", parameters);
        }
    }
}
