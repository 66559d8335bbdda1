// Stand-in for the SimpleJSON parser bundled with the AppWarp client SDK: Parse and a positional
// indexer that reads the value as text. Parsing is Newtonsoft.Json's. Not the real library.
using System.Linq;
using com.shephertz.app42.gaming.multiplayer.client.lib.helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.shephertz.app42.gaming.multiplayer.client.SimpleJSON
{
    public class JSONNode
    {
        private readonly JToken token;

        private JSONNode(JToken token)
        {
            this.token = token;
        }

        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JToken.Parse(aJSON));
        }

        // The value at that position (object member or array item) as text; null when there is none.
        public string this[int aIndex]
        {
            get
            {
                JToken item = null;
                if (token is JObject o)
                {
                    item = o.Properties().ElementAtOrDefault(aIndex)?.Value;
                }
                else if (token is JArray a && aIndex >= 0 && aIndex < a.Count)
                {
                    item = a[aIndex];
                }
                return Util.Text(item);
            }
        }

        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }
}
