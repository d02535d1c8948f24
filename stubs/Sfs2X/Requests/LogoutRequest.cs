// Stand-in for Sfs2X.Requests.LogoutRequest (SmartFoxServer 2X client).
namespace Sfs2X.Requests
{
    public class LogoutRequest : BaseRequest
    {
        public LogoutRequest() : base("logout")
        {
        }
    }
}
