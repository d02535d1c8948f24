// Stand-in for the game's servers: the script the stand-in server answers from (format: GameServer.cs).
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Server
{
    internal class Script
    {
        private readonly JObject root;
        private readonly Dictionary<string, int> used = new Dictionary<string, int>();

        public Script(string text)
        {
            root = (JObject)Json.Parse(text);
        }

        /// <summary>
        /// The entry at a path of names, e.g. ("socket", "replies", cmd); a list gives its next item at each call, then
        /// repeats its last. Null when the script has no such entry.
        /// </summary>
        public JToken Next(params string[] path)
        {
            var entry = Find(path);
            if (!(entry is JArray list))
            {
                return entry;
            }
            if (list.Count == 0)
            {
                return null;
            }
            var key = string.Join("/", path);
            lock (used)
            {
                used.TryGetValue(key, out var n);
                used[key] = n + 1;
                return list[n < list.Count ? n : list.Count - 1];
            }
        }

        /// <summary>The action list at a path, e.g. ("socket", "after", cmd); empty when there is none.</summary>
        public JArray Actions(params string[] path)
        {
            return Find(path) as JArray ?? new JArray();
        }

        private JToken Find(string[] path)
        {
            JToken entry = root;
            foreach (var name in path)
            {
                entry = (entry as JObject)?[name];
            }
            return entry;
        }
    }
}
