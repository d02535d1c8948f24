// Stand-in for the game's servers: one request the stand-in server received, as recorded for tests.
using System.Collections.Generic;

namespace Server
{
    /// <summary>
    /// Channel "http" (a file fetched: Command is the path, Params the query), "web" (a web-service command and
    /// its fields) or "socket" (an extension command and its parameters, or "$login", "$join", "$logout",
    /// "$pubmsg", "$privmsg", "$uvars" with the request's fields). Values are plain: Dictionary&lt;string, object&gt;,
    /// List&lt;object&gt;, long, double, string, bool or null.
    /// </summary>
    public class ReceivedRequest
    {
        public ReceivedRequest(string channel, string command, Dictionary<string, object> parameters)
        {
            Channel = channel;
            Command = command;
            Params = parameters;
        }

        public string Channel { get; }

        public string Command { get; }

        public Dictionary<string, object> Params { get; }

        public override string ToString()
        {
            return Channel + " " + Command + " " + Json.Plain(Params);
        }
    }
}
