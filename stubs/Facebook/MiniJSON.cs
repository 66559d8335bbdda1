// Stand-in for the Facebook SDK's MiniJSON (Facebook.MiniJSON.Json): parses with Newtonsoft.Json. Not the real code.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, numbers long or double; null when not JSON.
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try
            {
                JsonTextReader reader = new JsonTextReader(new StringReader(json));
                reader.DateParseHandling = DateParseHandling.None;
                return Plain(JToken.ReadFrom(reader));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Plain(JToken token)
        {
            if (token is JObject)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                foreach (JProperty property in ((JObject)token).Properties())
                    dict[property.Name] = Plain(property.Value);
                return dict;
            }
            if (token is JArray)
            {
                List<object> list = new List<object>();
                foreach (JToken item in (JArray)token)
                    list.Add(Plain(item));
                return list;
            }
            return ((JValue)token).Value;
        }
    }
}
