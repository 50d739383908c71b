// Stand-in for the SimpleJSON library's value nodes: JSONArray, JSONObject, JSONString, JSONNumber,
// JSONBool and JSONNull (the containers keep insertion order; numbers use the invariant culture).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> _list = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= _list.Count)
                    return new JSONLazy(null, null);
                return _list[aIndex];
            }
            set
            {
                if (ReferenceEquals(value, null))
                    value = new JSONNull();
                if (aIndex < 0 || aIndex >= _list.Count)
                    _list.Add(value);
                else
                    _list[aIndex] = value;
            }
        }

        public override int Count { get { return _list.Count; } }

        public override void Add(JSONNode aItem)
        {
            _list.Add(ReferenceEquals(aItem, null) ? new JSONNull() : aItem);
        }

        internal override IEnumerable<JSONNode> ChildNodes { get { return _list.ToArray(); } }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < _list.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                _list[i].WriteTo(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONObject : JSONNode
    {
        private readonly List<string> _keys = new List<string>();
        private readonly Dictionary<string, JSONNode> _dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode n;
                if (aKey != null && _dict.TryGetValue(aKey, out n))
                    return n;
                return new JSONLazy(this, aKey);
            }
            set
            {
                if (aKey == null)
                    return;
                if (ReferenceEquals(value, null))
                    value = new JSONNull();
                if (!_dict.ContainsKey(aKey))
                    _keys.Add(aKey);
                _dict[aKey] = value;
            }
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= _keys.Count)
                    return new JSONLazy(null, null);
                return _dict[_keys[aIndex]];
            }
            set
            {
                if (aIndex >= 0 && aIndex < _keys.Count)
                    _dict[_keys[aIndex]] = ReferenceEquals(value, null) ? new JSONNull() : value;
            }
        }

        public override int Count { get { return _keys.Count; } }

        public override void Add(JSONNode aItem)
        {
            this[Guid.NewGuid().ToString()] = aItem;
        }

        internal override IEnumerable<JSONNode> ChildNodes
        {
            get
            {
                List<JSONNode> values = new List<JSONNode>();
                foreach (string k in _keys)
                    values.Add(_dict[k]);
                return values;
            }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < _keys.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                WriteString(sb, _keys[i]);
                sb.Append(':');
                _dict[_keys[i]].WriteTo(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONString : JSONNode
    {
        private string _data;

        public JSONString(string aData)
        {
            _data = aData ?? string.Empty;
        }

        public override string Value
        {
            get { return _data; }
            set { _data = value ?? string.Empty; }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            WriteString(sb, _data);
        }
    }

    public class JSONNumber : JSONNode
    {
        private double _data;

        public JSONNumber(double aData)
        {
            _data = aData;
        }

        /// <summary>A float keeps its shortest decimal form (0.1f is written 0.1, 14f as 14).</summary>
        public JSONNumber(float aData)
        {
            _data = double.Parse(aData.ToString("R", CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public override string Value
        {
            get { return _data.ToString("R", CultureInfo.InvariantCulture); }
            set
            {
                double v;
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    _data = v;
            }
        }

        public override double AsDouble { get { return _data; } }

        public override bool AsBool { get { return _data != 0.0; } }

        internal override void WriteTo(StringBuilder sb)
        {
            if (double.IsNaN(_data) || double.IsInfinity(_data))
                sb.Append("null");
            else
                sb.Append(Value);
        }
    }

    public class JSONBool : JSONNode
    {
        private bool _data;

        public JSONBool(bool aData)
        {
            _data = aData;
        }

        public override string Value
        {
            get { return _data ? "true" : "false"; }
            set
            {
                bool v;
                if (bool.TryParse(value, out v))
                    _data = v;
            }
        }

        public override bool AsBool { get { return _data; } }

        public override double AsDouble { get { return _data ? 1.0 : 0.0; } }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append(_data ? "true" : "false");
        }
    }

    public class JSONNull : JSONNode
    {
        internal override bool IsNullLike { get { return true; } }

        public override string Value
        {
            get { return "null"; }
            set { }
        }

        public override JSONArray AsArray { get { return new JSONArray(); } }

        public override bool AsBool { get { return false; } }

        public override double AsDouble { get { return 0.0; } }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append("null");
        }
    }
}
