// Stand-in for SimpleJSON's JSONNode, JSONArray, JSONObject and JSON (Bunny83): the members the game calls,
// parsed with Newtonsoft.Json. A missing key or index reads as an empty node that equals null, converts to
// 0, false or a null string and has Count 0.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        internal static readonly JSONNode[] NoChildren = new JSONNode[0];

        // The text form of the value: string text, number text, "true"/"false"; null for null and missing.
        internal virtual string Value
        {
            get { return null; }
        }

        // True for JSON null and for a missing key or index.
        internal virtual bool IsNull
        {
            get { return false; }
        }

        public virtual JSONNode this[string key]
        {
            // A key read from a leaf, or a key a JSONObject lacks, gives a new Missing leaf that
            // can't be written to; SimpleJSON gives null for a leaf and, for an object, a lazy
            // creator that adds the key to its parent once a value is assigned.
            get { return new JSONLeaf(JSONLeaf.Kind.Missing, null, 0); }
        }

        public virtual JSONNode this[int index]
        {
            // An index read from a leaf or from a JSONObject, or one outside a JSONArray's range,
            // gives a Missing leaf; SimpleJSON gives null for a leaf and a lazy creator for an
            // array.
            get { return new JSONLeaf(JSONLeaf.Kind.Missing, null, 0); }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual IEnumerable<JSONNode> Children
        {
            get { return NoChildren; }
        }

        public static JSONNode Parse(string aJSON)
        {
            using (var reader = new JsonTextReader(new StringReader(aJSON)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                return FromToken(JToken.Load(reader));
            }
        }

        private static JSONNode FromToken(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var obj = new JSONObject();
                    foreach (var p in (JObject)token)
                    {
                        obj.dict[p.Key] = FromToken(p.Value);
                    }
                    return obj;
                case JTokenType.Array:
                    var arr = new JSONArray();
                    foreach (var item in (JArray)token)
                    {
                        arr.list.Add(FromToken(item));
                    }
                    return arr;
                case JTokenType.Integer:
                case JTokenType.Float:
                    return new JSONLeaf(JSONLeaf.Kind.Number, null, Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture));
                case JTokenType.Boolean:
                    return new JSONLeaf(JSONLeaf.Kind.Bool, null, (bool)token ? 1 : 0);
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return new JSONLeaf(JSONLeaf.Kind.Null, null, 0);
                default:
                    return new JSONLeaf(JSONLeaf.Kind.String, (string)token, 0);
            }
        }

        internal virtual double AsDouble
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
            }
        }

        internal virtual bool AsBool
        {
            get
            {
                bool v;
                return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value);
            }
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        public static implicit operator double(JSONNode d)
        {
            return d == null ? 0 : d.AsDouble;
        }

        public static implicit operator float(JSONNode d)
        {
            return d == null ? 0 : (float)d.AsDouble;
        }

        public static implicit operator int(JSONNode d)
        {
            return d == null ? 0 : (int)d.AsDouble;
        }

        public static implicit operator bool(JSONNode d)
        {
            return d == null ? false : d.AsBool;
        }

        // Null, JSON null and a missing node are all equal; otherwise Equals decides (by value for leaves).
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            bool aIsNull = ReferenceEquals(a, null) || a.IsNull;
            bool bIsNull = ReferenceEquals(b, null) || (b is JSONNode && ((JSONNode)b).IsNull);
            if (aIsNull && bIsNull)
            {
                return true;
            }
            return !aIsNull && a.Equals(b);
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
    }

    // A string, number, bool, JSON null or missing value.
    internal class JSONLeaf : JSONNode
    {
        internal enum Kind { String, Number, Bool, Null, Missing }

        private readonly Kind kind;
        private readonly string text;
        private readonly double number;

        internal JSONLeaf(Kind kind, string text, double number)
        {
            this.kind = kind;
            this.text = text;
            this.number = number;
        }

        internal override string Value
        {
            get
            {
                switch (kind)
                {
                    case Kind.String:
                        return text;
                    case Kind.Number:
                        return number.ToString(CultureInfo.InvariantCulture);
                    case Kind.Bool:
                        return number != 0 ? "true" : "false";
                    default:
                        return null;
                }
            }
        }

        internal override bool IsNull
        {
            get { return kind == Kind.Null || kind == Kind.Missing; }
        }

        internal override double AsDouble
        {
            get { return kind == Kind.Number ? number : base.AsDouble; }
        }

        internal override bool AsBool
        {
            get { return kind == Kind.Bool ? number != 0 : base.AsBool; }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return IsNull;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            var other = obj as JSONLeaf;
            if (other != null)
            {
                return other.kind == kind && other.text == text && other.number == number;
            }
            switch (kind)
            {
                case Kind.String:
                    return obj is string && (string)obj == text;
                case Kind.Number:
                    if (obj is sbyte || obj is byte || obj is short || obj is ushort || obj is int || obj is uint
                        || obj is long || obj is ulong || obj is float || obj is double || obj is decimal)
                    {
                        return Convert.ToDouble(obj, CultureInfo.InvariantCulture) == number;
                    }
                    return false;
                case Kind.Bool:
                    return obj is bool && (bool)obj == (number != 0);
                default:
                    return false;
            }
        }

        public override int GetHashCode()
        {
            return kind == Kind.String ? text.GetHashCode() : number.GetHashCode() ^ (int)kind;
        }
    }

    public class JSONArray : JSONNode
    {
        internal readonly List<JSONNode> list = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < list.Count ? list[index] : base[index]; }
        }

        public override int Count
        {
            get { return list.Count; }
        }

        public override IEnumerable<JSONNode> Children
        {
            get { return list; }
        }
    }

    public class JSONObject : JSONNode
    {
        internal readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                // A null key gives a Missing leaf here, where SimpleJSON's dictionary lookup
                // throws ArgumentNullException.
                return key != null && dict.TryGetValue(key, out node) ? node : base[key];
            }
        }

        // By position in the order the keys were read.
        public override JSONNode this[int index]
        {
            get
            {
                if (index >= 0 && index < dict.Count)
                {
                    foreach (var node in dict.Values)
                    {
                        if (index-- == 0)
                        {
                            return node;
                        }
                    }
                }
                // SimpleJSON returns null for an index outside the object, not an empty node, so
                // member access on the result throws there.
                return base[index];
            }
        }

        public override int Count
        {
            get { return dict.Count; }
        }

        public override IEnumerable<JSONNode> Children
        {
            get { return dict.Values; }
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
