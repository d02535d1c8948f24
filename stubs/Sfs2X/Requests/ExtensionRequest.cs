// Stand-in for Sfs2X.Requests.ExtensionRequest (SmartFoxServer 2X client): a command with its parameters.
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public class ExtensionRequest : BaseRequest
    {
        public ExtensionRequest(string extCmd, ISFSObject parameters) : base("ext")
        {
            Fields.PutUtfString("cmd", extCmd);
            Fields.PutSFSObject("params", parameters);
        }
    }
}
