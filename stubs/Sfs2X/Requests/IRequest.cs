// Stand-in for Sfs2X.Requests.IRequest (SmartFoxServer 2X client).
namespace Sfs2X.Requests
{
    public interface IRequest
    {
    }
}
