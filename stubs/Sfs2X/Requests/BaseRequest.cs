// Stand-in for Sfs2X.Requests.BaseRequest (SmartFoxServer 2X client): a message kind and its typed fields.
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public abstract class BaseRequest : IRequest
    {
        internal readonly string Kind;
        internal readonly SFSObject Fields = new SFSObject();

        protected BaseRequest(string kind)
        {
            Kind = kind;
        }
    }
}
