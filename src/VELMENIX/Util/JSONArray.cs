using System.Collections.Generic;
using System.Text;

namespace VELMENIX.Util
{
    /// <summary>A JSON array: children by index.</summary>
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> _children = new List<JSONNode>();

        /// <summary>The child at this index, or null outside the array.</summary>
        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < _children.Count ? _children[aIndex] : null; }
        }

        public override int Count
        {
            get { return _children.Count; }
        }

        /// <summary>Appends the child; the key is not kept.</summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            _children.Add(aItem);
        }

        internal override void WriteTo(StringBuilder aBuilder)
        {
            aBuilder.Append('[');
            for (int i = 0; i < _children.Count; i++)
            {
                if (i > 0)
                {
                    aBuilder.Append(',');
                }
                JSONObject.WriteChild(aBuilder, _children[i]);
            }
            aBuilder.Append(']');
        }
    }
}
