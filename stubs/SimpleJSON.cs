// Stand-in for SimpleJSON (no package registry serves it): the members the game calls, with the
// parsing handed to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal JsonNode node;

        public JSONNode this[string key]
        {
            get
            {
                JsonObject o = node as JsonObject;
                JsonNode child;
                return o != null && o.TryGetPropertyValue(key, out child) ? JSON.Wrap(child) : null;
            }
        }

        public string Value
        {
            get
            {
                JsonValue v = node as JsonValue;
                string s;
                // For an object or array this gives the JSON text, where SimpleJSON gives an empty
                // string.
                return v != null && v.TryGetValue(out s) ? s : ToString();
            }
        }

        public JSONArray AsArray
        {
            get
            {
                JSONArray array = new JSONArray();
                // A node that is not an array gives an empty array here, where SimpleJSON gives
                // null.
                if (node is JsonArray)
                    foreach (JsonNode item in (JsonArray)node) array.Add(JSON.Wrap(item));
                return array;
            }
        }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
        public override string ToString() { return node == null ? "null" : node.ToJsonString(); }
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public JSONArray() { node = new JsonArray(); }

        public void Add(JSONNode item)
        {
            items.Add(item);
            ((JsonArray)node).Add(item.node == null ? null : item.node.DeepClone());
        }

        public IEnumerator<JSONNode> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return Wrap(JsonNode.Parse(aJSON)); }
        internal static JSONNode Wrap(JsonNode node) { return new JSONNode { node = node }; }
    }
}
