/*
 * Wraps a string. Value gives the raw text to the string conversion, while WriteTo quotes and
 * escapes it, so a null string is written as "".
 */
using System.Text;

namespace VELMENIX.Util
{
    /// <summary>A JSON string.</summary>
    public class JSONString : JSONNode
    {
        private readonly string _value;

        public JSONString(string aValue)
        {
            _value = aValue;
        }

        internal override string Value
        {
            get { return _value; }
        }

        internal override void WriteTo(StringBuilder aBuilder)
        {
            WriteString(aBuilder, _value);
        }
    }
}
