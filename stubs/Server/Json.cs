// Stand-in for the game's servers: JSON helpers, plain values and the Sfs2X stand-in's typed values ([typeCode, value]).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    internal static class Json
    {
        // Type codes of the Sfs2X stand-in (SFSDataType).
        private const int Null = 0, Bool = 1, Int = 4, Long = 5, Float = 6, Double = 7, UtfString = 8, SfsArray = 17, SfsObject = 18;

        public static JToken Parse(string text)
        {
            var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None };
            return JToken.ReadFrom(reader);
        }

        public static object ToPlain(JToken token)
        {
            switch (token)
            {
                case JObject obj:
                    return obj.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JArray arr:
                    return arr.Select(ToPlain).ToList();
                default:
                    return ((JValue)token).Value;
            }
        }

        /// <summary>A copy with each "$now", "$now+<ms>" or "$now-<ms>" string as the current Unix time in milliseconds.</summary>
        public static JToken Now(JToken token)
        {
            switch (token)
            {
                case JObject obj:
                    return new JObject(obj.Properties().Select(p => new JProperty(p.Name, Now(p.Value))));
                case JArray arr:
                    return new JArray(arr.Select(Now));
                default:
                    return NowValue((token as JValue)?.Value as string) is long t ? new JValue(t) : token;
            }
        }

        private static long? NowValue(string text)
        {
            if (text == null || !text.StartsWith("$now"))
            {
                return null;
            }
            var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            if (text == "$now")
            {
                return now;
            }
            var offset = text.Substring(4);
            return (offset.StartsWith("+") || offset.StartsWith("-")) && long.TryParse(offset, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var ms) ? now + ms : (long?)null;
        }

        /// <summary>Typed SFSObject fields to plain values.</summary>
        public static Dictionary<string, object> FromTyped(JObject fields)
        {
            return fields.Properties().ToDictionary(p => p.Name, p => FromTypedValue((JArray)p.Value));
        }

        private static object FromTypedValue(JArray pair)
        {
            switch ((int)pair[0])
            {
                case SfsObject:
                    return FromTyped((JObject)pair[1]);
                case SfsArray:
                    return pair[1].Select(e => FromTypedValue((JArray)e)).ToList();
                default:
                    return ToPlain(pair[1]);
            }
        }

        /// <summary>
        /// Plain JSON to typed SFSObject fields: whole numbers become INT (LONG beyond its range), other numbers DOUBLE,
        /// {"$float": n} FLOAT, "$now[+-ms]" LONG (see Now), other objects SFS_OBJECT and lists SFS_ARRAY.
        /// </summary>
        public static JObject ToTyped(JObject plain)
        {
            return new JObject(plain.Properties().Select(p => new JProperty(p.Name, ToTypedValue(p.Value))));
        }

        private static JArray ToTypedValue(JToken v)
        {
            switch (v.Type)
            {
                case JTokenType.Object:
                    var obj = (JObject)v;
                    return obj.Count == 1 && obj["$float"] != null ? new JArray(Float, obj["$float"]) : new JArray(SfsObject, ToTyped(obj));
                case JTokenType.Array:
                    return new JArray(SfsArray, new JArray(v.Select(ToTypedValue)));
                case JTokenType.Integer:
                    var n = (long)v;
                    // For example, 5 becomes [4, 5], while 3000000000, which is above
                    // int.MaxValue, becomes [5, 3000000000].
                    return new JArray(n >= int.MinValue && n <= int.MaxValue ? Int : Long, n);
                case JTokenType.Float:
                    return new JArray(Double, v);
                case JTokenType.Boolean:
                    return new JArray(Bool, v);
                case JTokenType.Null:
                    return new JArray(Null, JValue.CreateNull());
                default:
                    return NowValue(v.ToString()) is long t ? new JArray(Long, t) : new JArray(UtfString, v.ToString());
            }
        }
    }
}
