// Stand-in for Sfs2X.Util.ClientDisconnectionReason (SmartFoxServer 2X client): reasons of CONNECTION_LOST.
namespace Sfs2X.Util
{
    public class ClientDisconnectionReason
    {
        public static readonly string MANUAL = "manual";
        public static readonly string UNKNOWN = "unknown";
    }
}
