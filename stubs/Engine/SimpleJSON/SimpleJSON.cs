// Replaces SimpleJSON (JSONNode, JSONObject, JSONArray, JSON.Parse) on top of Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    /// <summary>
    /// JSON.Parse reads the text with Newtonsoft.Json into a tree of JSONObject, JSONArray and
    /// JSONValue nodes, keeping date-like strings as plain text. ToString writes that tree back as
    /// compact JSON. Reading a missing key or index gives a JSONLazy node that compares equal to
    /// null, and a JSON null value also compares equal to null. Writing through a JSONLazy node
    /// creates an object or array in its parent, and it serializes as null until then. AsInt and
    /// int conversion parse Value as a double and truncate it, giving 0 on failure.
    /// </summary>
    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            return JSONNode.Parse(json);
        }
    }

    public abstract class JSONNode
    {
        public virtual JSONNode this[string key]
        {
            get { return null; }
            set { }
        }

        public virtual JSONNode this[int index]
        {
            get { return null; }
            set { }
        }

        public virtual string Value
        {
            get { return ""; }
        }

        public int AsInt
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
        }

        public void Add(JSONNode item)
        {
            Add(null, item);
        }

        public virtual void Add(string key, JSONNode item)
        {
        }

        internal abstract JToken ToToken();

        public override string ToString()
        {
            return ToToken().ToString(Formatting.None);
        }

        public static JSONNode Parse(string json)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                return FromToken(JToken.ReadFrom(reader));
            }
        }

        internal static JSONNode FromToken(JToken token)
        {
            if (token is JObject obj)
            {
                JSONObject node = new JSONObject();
                foreach (JProperty p in obj.Properties())
                {
                    node.Add(p.Name, FromToken(p.Value));
                }
                return node;
            }
            if (token is JArray arr)
            {
                JSONArray node = new JSONArray();
                foreach (JToken t in arr)
                {
                    node.Add(FromToken(t));
                }
                return node;
            }
            return new JSONValue((JValue)token);
        }

        internal static bool IsNullLike(object o)
        {
            return o is null || o is JSONLazy || (o is JSONValue v && v.Token.Type == JTokenType.Null);
        }

        public static bool operator ==(JSONNode a, object b)
        {
            return ReferenceEquals(a, b) || (IsNullLike(a) && IsNullLike(b));
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static implicit operator string(JSONNode n)
        {
            return n == null ? null : n.Value;
        }

        public static implicit operator JSONNode(int i)
        {
            return new JSONValue(new JValue(i));
        }

        public static implicit operator int(JSONNode n)
        {
            return n == null ? 0 : n.AsInt;
        }
    }

    public class JSONObject : JSONNode
    {
        private readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode n;
                return items.TryGetValue(key, out n) ? n : new JSONLazy(this, key);
            }
            set { Add(key, value); }
        }

        public override void Add(string key, JSONNode item)
        {
            items[key ?? Guid.NewGuid().ToString()] = item ?? new JSONValue(JValue.CreateNull());
        }

        internal override JToken ToToken()
        {
            JObject obj = new JObject();
            foreach (KeyValuePair<string, JSONNode> kv in items)
            {
                obj.Add(kv.Key, kv.Value.ToToken());
            }
            return obj;
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : new JSONLazy(this, null); }
            set
            {
                if (index >= 0 && index < items.Count)
                {
                    items[index] = value ?? new JSONValue(JValue.CreateNull());
                }
                else
                {
                    Add(value);
                }
            }
        }

        public override void Add(string key, JSONNode item)
        {
            items.Add(item ?? new JSONValue(JValue.CreateNull()));
        }

        internal override JToken ToToken()
        {
            JArray arr = new JArray();
            foreach (JSONNode n in items)
            {
                arr.Add(n.ToToken());
            }
            return arr;
        }
    }

    internal sealed class JSONValue : JSONNode
    {
        internal readonly JValue Token;

        internal JSONValue(JValue token)
        {
            Token = token;
        }

        public override string Value
        {
            get
            {
                switch (Token.Type)
                {
                    case JTokenType.Null:
                        return "null";
                    case JTokenType.Boolean:
                        return (bool)Token.Value ? "true" : "false";
                    default:
                        return Convert.ToString(Token.Value, CultureInfo.InvariantCulture);
                }
            }
        }

        internal override JToken ToToken()
        {
            return new JValue(Token);
        }
    }

    // What reading a missing key or index gives: equal to null; assigning through it creates it in its parent.
    internal sealed class JSONLazy : JSONNode
    {
        private readonly JSONNode parent;
        private readonly string key;
        private JSONNode made;

        internal JSONLazy(JSONNode parent, string key)
        {
            this.parent = parent;
            this.key = key;
        }

        private JSONNode Make(JSONNode fresh)
        {
            if (made == null)
            {
                made = fresh;
                parent.Add(key, fresh);
            }
            return made;
        }

        public override JSONNode this[string k]
        {
            get { return made != null ? made[k] : new JSONLazy(this, k); }
            set { Make(new JSONObject())[k] = value; }
        }

        public override JSONNode this[int index]
        {
            get { return made != null ? made[index] : new JSONLazy(this, null); }
            set { Make(new JSONArray())[index] = value; }
        }

        public override void Add(string k, JSONNode item)
        {
            if (k == null)
            {
                Make(new JSONArray()).Add(item);
            }
            else
            {
                Make(new JSONObject()).Add(k, item);
            }
        }

        internal override JToken ToToken()
        {
            return JValue.CreateNull();
        }
    }
}
