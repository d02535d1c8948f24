// Stand-in for Sfs2X.Util.UseWebSocket (SmartFoxServer 2X client): the socket kinds; this stand-in always uses TCP.
namespace Sfs2X.Util
{
    public enum UseWebSocket
    {
        WS,
        WSS
    }
}
