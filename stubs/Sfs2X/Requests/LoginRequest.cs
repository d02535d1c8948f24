// Stand-in for Sfs2X.Requests.LoginRequest (SmartFoxServer 2X client).
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public class LoginRequest : BaseRequest
    {
        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters) : base("login")
        {
            Fields.PutUtfString("user", userName);
            Fields.PutUtfString("pass", password);
            Fields.PutUtfString("zone", zoneName);
            Fields.PutSFSObject("params", parameters);
        }
    }
}
