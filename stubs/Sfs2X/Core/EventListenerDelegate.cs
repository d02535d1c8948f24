// Stand-in for Sfs2X.Core.EventListenerDelegate (SmartFoxServer 2X client).
namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);
}
