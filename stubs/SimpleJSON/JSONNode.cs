// Stand-in for the SimpleJSON library's core (JSONNode and its family: JSONArray, JSONObject,
// JSONString, JSONNumber, JSONBool, JSONNull and a lazy "missing key" node), as src/SimpleJSON/JSON.cs
// and the game's readers and editor writers use it. Parses and writes real JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>A JSON value. Indexers read children; a key that is absent reads as a node equal to null.</summary>
    public abstract class JSONNode
    {
        public virtual JSONNode this[int aIndex]
        {
            get { return new JSONLazy(null, null); }
            set { }
        }

        public virtual JSONNode this[string aKey]
        {
            get { return new JSONLazy(this, aKey); }
            set { }
        }

        /// <summary>The text of a leaf value ("" for arrays, objects and missing keys).</summary>
        public virtual string Value
        {
            get { return string.Empty; }
            set { }
        }

        public virtual int Count { get { return 0; } }

        public virtual void Add(JSONNode aItem) { }

        internal virtual IEnumerable<JSONNode> ChildNodes { get { yield break; } }

        /// <summary>foreach over an array's elements or an object's values.</summary>
        public IEnumerator<JSONNode> GetEnumerator()
        {
            return ChildNodes.GetEnumerator();
        }

        public virtual JSONArray AsArray { get { return this as JSONArray; } }

        public virtual double AsDouble
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
            }
        }

        public virtual int AsInt { get { return (int)AsDouble; } }

        public virtual float AsFloat { get { return (float)AsDouble; } }

        public virtual bool AsBool
        {
            get
            {
                bool v;
                if (bool.TryParse(Value, out v))
                    return v;
                return !string.IsNullOrEmpty(Value);
            }
        }

        internal virtual bool IsNullLike { get { return false; } }

        // ---- writing ----
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            WriteTo(sb);
            return sb.ToString();
        }

        internal abstract void WriteTo(StringBuilder sb);

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- parsing ----
        public static JSONNode Parse(string aJSON)
        {
            return JSONParser.Parse(aJSON);
        }

        // ---- conversions ----
        public static implicit operator JSONNode(string s)
        {
            return s == null ? (JSONNode)new JSONNull() : new JSONString(s);
        }

        public static implicit operator string(JSONNode d)
        {
            return (d == null) ? null : d.Value;
        }

        public static implicit operator JSONNode(int n)
        {
            return new JSONNumber(n);
        }

        public static implicit operator int(JSONNode d)
        {
            return (d == null) ? 0 : d.AsInt;
        }

        public static implicit operator JSONNode(float n)
        {
            return new JSONNumber(n);
        }

        public static implicit operator float(JSONNode d)
        {
            return (d == null) ? 0f : d.AsFloat;
        }

        public static implicit operator JSONNode(bool b)
        {
            return new JSONBool(b);
        }

        public static implicit operator bool(JSONNode d)
        {
            return (d == null) ? false : d.AsBool;
        }

        // ---- equality: a missing key and a JSON null equal null ----
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            bool aNull = ReferenceEquals(a, null) || a.IsNullLike;
            bool bNull = ReferenceEquals(b, null) || (b is JSONNode && ((JSONNode)b).IsNullLike);
            if (aNull || bNull)
                return aNull && bNull;
            return a.Equals(b);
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

    /// <summary>The node a missing key reads as. Assigning into it creates the object in its parent.</summary>
    internal class JSONLazy : JSONNode
    {
        private readonly JSONNode _parent;
        private readonly string _key;

        internal JSONLazy(JSONNode parent, string key)
        {
            _parent = parent;
            _key = key;
        }

        internal override bool IsNullLike { get { return true; } }

        public override JSONArray AsArray { get { return new JSONArray(); } }

        public override bool AsBool { get { return false; } }

        public override double AsDouble { get { return 0.0; } }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazy(this, aKey); }
            set
            {
                JSONObject obj = new JSONObject();
                obj[aKey] = value;
                Materialize(obj);
            }
        }

        public override void Add(JSONNode aItem)
        {
            JSONArray arr = new JSONArray();
            arr.Add(aItem);
            Materialize(arr);
        }

        private void Materialize(JSONNode node)
        {
            if (_parent != null && _key != null && (_parent is JSONObject || _parent is JSONLazy))
                _parent[_key] = node;
        }

        internal override void WriteTo(StringBuilder sb) { }
    }
}
