// Stand-in for Sfs2X.Requests.PublicMessageRequest (SmartFoxServer 2X client).
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public class PublicMessageRequest : BaseRequest
    {
        public PublicMessageRequest(string message, ISFSObject parameters) : base("pubmsg")
        {
            Fields.PutUtfString("msg", message);
            Fields.PutSFSObject("params", parameters);
        }
    }
}
