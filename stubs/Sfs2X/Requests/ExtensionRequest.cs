// Stand-in for Sfs2X.Requests.ExtensionRequest (SmartFoxServer 2X client): a command with its parameters.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public class ExtensionRequest : BaseRequest
    {
        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room = null) : base("ext")
        {
            Fields.PutUtfString("cmd", extCmd);
            Fields.PutSFSObject("params", parameters ?? new SFSObject());
            if (room != null)
            {
                Fields.PutInt("room", room.Id);
            }
        }
    }
}
