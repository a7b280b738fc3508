/*
 * Holds named children in an ordered dictionary that Parse fills through Add and WriteTo turns
 * back into compact JSON text. A missing key reads as null, and WriteChild, which JSONArray also
 * calls, writes a null child as the literal null.
 */
using System.Collections.Generic;
using System.Text;

namespace VELMENIX.Util
{
    /// <summary>A JSON object: children by key, written in the order they were first set.</summary>
    public class JSONObject : JSONNode
    {
        private readonly OrderedDictionary<string, JSONNode> _children = new OrderedDictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                return _children.TryGetValue(aKey, out node) ? node : null;
            }
            set { _children[aKey] = value; }
        }

        public override int Count
        {
            get { return _children.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            // Assigning instead of adding means a repeated key, as in {"a":1,"a":2} from Parse,
            // keeps the last value instead of throwing, and a null key becomes the empty key.
            _children[aKey ?? string.Empty] = aItem;
        }

        internal override void WriteTo(StringBuilder aBuilder)
        {
            aBuilder.Append('{');
            bool first = true;
            foreach (KeyValuePair<string, JSONNode> child in _children)
            {
                // Example: children a=1 and b="x" give {"a":1,"b":"x"}.
                if (!first)
                {
                    aBuilder.Append(',');
                }
                first = false;
                WriteString(aBuilder, child.Key);
                aBuilder.Append(':');
                WriteChild(aBuilder, child.Value);
            }
            aBuilder.Append('}');
        }

        /// <summary>A null child is written as JSON null.</summary>
        internal static void WriteChild(StringBuilder aBuilder, JSONNode aChild)
        {
            if (aChild == null)
            {
                aBuilder.Append("null");
            }
            else
            {
                aChild.WriteTo(aBuilder);
            }
        }
    }
}
