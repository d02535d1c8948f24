// Stand-in for Sfs2X.Core.SFSEvent (SmartFoxServer 2X client): the event type names.
using System.Collections;

namespace Sfs2X.Core
{
    /// <summary>
    /// Holds only some of the event names of the SmartFoxServer 2X client's SFSEvent, which also
    /// defines others, such as PUBLIC_MESSAGE.
    /// </summary>
    public class SFSEvent : BaseEvent
    {
        public static readonly string CONNECTION = "connection";
        public static readonly string CONNECTION_LOST = "connectionLost";
        public static readonly string CONNECTION_RETRY = "connectionRetry";
        public static readonly string CONNECTION_RESUME = "connectionResume";
        public static readonly string LOGIN = "login";
        public static readonly string LOGIN_ERROR = "loginError";
        public static readonly string LOGOUT = "logout";
        public static readonly string ROOM_JOIN = "roomJoin";
        public static readonly string ROOM_JOIN_ERROR = "roomJoinError";
        public static readonly string EXTENSION_RESPONSE = "extensionResponse";
        public static readonly string PING_PONG = "pingPong";
        public static readonly string PRIVATE_MESSAGE = "privateMessage";
        public static readonly string USER_VARIABLES_UPDATE = "userVariablesUpdate";
        public static readonly string PROXIMITY_LIST_UPDATE = "proximityListUpdate";

        public SFSEvent(string type, IDictionary args) : base(type, args)
        {
        }
    }
}
