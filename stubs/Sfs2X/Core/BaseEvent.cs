// Stand-in for Sfs2X.Core.BaseEvent (SmartFoxServer 2X client): an event type with its parameters.
using System.Collections;

namespace Sfs2X.Core
{
    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary args)
        {
            Type = type;
            Params = args;
        }

        public string Type { get; }

        public IDictionary Params { get; }
    }
}
