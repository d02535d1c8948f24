// Stand-in for UnityEngine.WWWForm: text fields sent as an application/x-www-form-urlencoded body.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal const string UrlEncoded = "application/x-www-form-urlencoded";
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public byte[] data
        {
            get
            {
                return Encoding.UTF8.GetBytes(string.Join("&",
                    fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
            }
        }

        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", UrlEncoded } };
    }
}
