// Stand-in for MiniJSON.Json: JSON text to and from Dictionary<string, object> / List<object> / long / double / string / bool.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Integers come back as long and other numbers as double, as MiniJSON gives them; text that is not JSON gives null.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
                var token = JToken.ReadFrom(reader);
                return reader.Read() ? null : ToPlain(token);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        private static object ToPlain(JToken token)
        {
            switch (token)
            {
                case JObject obj:
                    return obj.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JArray arr:
                    return arr.Select(ToPlain).ToList();
                case JValue value when value.Type == JTokenType.Integer:
                    return value.Value is long ? value.Value : (object)(double)value;
                case JValue value when value.Type == JTokenType.Float:
                    return (double)value;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
