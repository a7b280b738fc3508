using System;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace VELMENIX.Util
{
    /// <summary>
    /// A JSON value: an object, an array, a number or a string. Reading a key or an index that is
    /// not there gives null, which converts to a null string and to 0. Numbers are written and read
    /// in the invariant culture.
    /// </summary>
    public abstract class JSONNode
    {
        #region Access

        public virtual JSONNode this[string aKey]
        {
            get { return null; }
            set { throw new InvalidOperationException(GetType().Name + " has no keys"); }
        }

        public virtual JSONNode this[int aIndex]
        {
            get { return null; }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        /// <summary>Adds a child. An array appends it and ignores the key.</summary>
        public virtual void Add(string aKey, JSONNode aItem)
        {
            throw new InvalidOperationException(GetType().Name + " has no children");
        }

        /// <summary>The value as text: a string's own text or a number in the invariant culture.</summary>
        internal virtual string Value
        {
            get { return ToString(); }
        }

        /// <summary>The value as a number; 0 when it is not one.</summary>
        internal virtual double AsDouble
        {
            get
            {
                double result;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0.0;
            }
        }

        /// <summary>Appends this value as JSON text.</summary>
        internal abstract void WriteTo(StringBuilder aBuilder);

        /// <summary>The JSON text of this value, without spaces.</summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            WriteTo(builder);
            return builder.ToString();
        }

        #endregion

        #region Conversions

        public static implicit operator string(JSONNode d)
        {
            return ReferenceEquals(d, null) ? null : d.Value;
        }

        public static implicit operator float(JSONNode d)
        {
            return ReferenceEquals(d, null) ? 0f : (float)d.AsDouble;
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONString(s);
        }

        public static implicit operator JSONNode(int n)
        {
            return new JSONNumber(n);
        }

        #endregion

        #region Parse

        /// <summary>Reads JSON text. A null literal gives a null child; true and false are kept as their text.</summary>
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument document = JsonDocument.Parse(aJSON))
            {
                return FromElement(document.RootElement);
            }
        }

        private static JSONNode FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONObject obj = new JSONObject();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj.Add(property.Name, FromElement(property.Value));
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONArray array = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(string.Empty, FromElement(item));
                    }
                    return array;
                case JsonValueKind.Number:
                    return new JSONNumber(element.GetDouble());
                case JsonValueKind.String:
                    return new JSONString(element.GetString());
                case JsonValueKind.Null:
                    return null;
                default:
                    return new JSONString(element.GetRawText());
            }
        }

        #endregion

        /// <summary>Appends a quoted, escaped JSON string.</summary>
        internal static void WriteString(StringBuilder aBuilder, string aText)
        {
            aBuilder.Append('"');
            foreach (char c in aText ?? string.Empty)
            {
                switch (c)
                {
                    case '"': aBuilder.Append("\\\""); break;
                    case '\\': aBuilder.Append("\\\\"); break;
                    case '\n': aBuilder.Append("\\n"); break;
                    case '\r': aBuilder.Append("\\r"); break;
                    case '\t': aBuilder.Append("\\t"); break;
                    case '\b': aBuilder.Append("\\b"); break;
                    case '\f': aBuilder.Append("\\f"); break;
                    default:
                        if (c < ' ')
                        {
                            aBuilder.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            aBuilder.Append(c);
                        }
                        break;
                }
            }
            aBuilder.Append('"');
        }
    }
}
