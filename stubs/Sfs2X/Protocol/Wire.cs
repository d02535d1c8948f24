// Stand-in for the SmartFoxServer 2X client's serializer: SFSObject to and from one JSON line, each value as [typeCode, value].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;

namespace Sfs2X.Protocol
{
    /// <summary>
    /// The real client's serializer writes SFSObjects in SmartFoxServer's binary format. This stub
    /// writes and reads JSON text instead, so its output does not match the real wire format.
    /// </summary>
    internal static class Wire
    {
        // Value types by SFSDataType code, up to UTF_STRING.
        private static readonly Type[] Types =
        {
            null, typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(string)
        };

        public static JObject Parse(string line)
        {
            var reader = new JsonTextReader(new StringReader(line)) { DateParseHandling = DateParseHandling.None };
            return JObject.Load(reader);
        }

        public static JObject Write(ISFSObject obj)
        {
            var json = new JObject();
            foreach (var key in obj.GetKeys())
            {
                json[key] = Write(obj.GetData(key));
            }
            return json;
        }

        private static JArray Write(SFSDataWrapper w)
        {
            JToken value;
            switch (w.Data)
            {
                case null:
                    value = JValue.CreateNull();
                    break;
                case ISFSObject obj:
                    value = Write(obj);
                    break;
                case ISFSArray arr:
                    value = new JArray(Enumerable.Range(0, arr.Size()).Select(i => Write(arr.GetWrappedElementAt(i))));
                    break;
                default:
                    value = JToken.FromObject(w.Data);
                    break;
            }
            return new JArray(w.Type, value);
        }

        public static SFSObject ReadObject(JObject json)
        {
            var obj = new SFSObject();
            foreach (var p in json.Properties())
            {
                obj.Put(p.Name, Read((JArray)p.Value));
            }
            return obj;
        }

        private static SFSDataWrapper Read(JArray pair)
        {
            var type = (SFSDataType)(int)pair[0];
            var value = pair[1];
            object data;
            switch (type)
            {
                case SFSDataType.NULL:
                    data = null;
                    break;
                case SFSDataType.SFS_OBJECT:
                    data = ReadObject((JObject)value);
                    break;
                case SFSDataType.SFS_ARRAY:
                    var arr = new SFSArray();
                    foreach (var item in value)
                    {
                        arr.Add(Read((JArray)item));
                    }
                    data = arr;
                    break;
                default:
                    data = value.ToObject(Types[(int)type]);
                    break;
            }
            return new SFSDataWrapper(type, data);
        }

        public static string Dump(ISFSObject obj) => Dump(Items(obj), "");

        private static IEnumerable<KeyValuePair<string, SFSDataWrapper>> Items(ISFSObject obj) =>
            obj.GetKeys().Select(k => new KeyValuePair<string, SFSDataWrapper>(k, obj.GetData(k)));

        private static IEnumerable<KeyValuePair<string, SFSDataWrapper>> Items(ISFSArray arr) =>
            Enumerable.Range(0, arr.Size()).Select(i => new KeyValuePair<string, SFSDataWrapper>(i.ToString(), arr.GetWrappedElementAt(i)));

        // One line per value, "(type) key: value", nested containers indented by a tab.
        private static string Dump(IEnumerable<KeyValuePair<string, SFSDataWrapper>> items, string indent)
        {
            var sb = new StringBuilder();
            foreach (var item in items)
            {
                var data = item.Value.Data;
                sb.Append(indent).Append('(').Append(((SFSDataType)item.Value.Type).ToString().ToLowerInvariant()).Append(") ").Append(item.Key).Append(':');
                var nested = data is ISFSObject obj ? Items(obj) : data is ISFSArray arr ? Items(arr) : null;
                if (nested != null)
                {
                    sb.Append('\n').Append(Dump(nested, indent + "\t"));
                }
                else
                {
                    sb.Append(' ').Append(data ?? "null").Append('\n');
                }
            }
            return sb.ToString();
        }
    }
}
