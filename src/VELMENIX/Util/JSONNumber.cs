using System.Globalization;
using System.Text;

namespace VELMENIX.Util
{
    /// <summary>A JSON number, written in the invariant culture with the shortest text that reads back the same.</summary>
    public class JSONNumber : JSONNode
    {
        private readonly double _value;

        public JSONNumber(double aValue)
        {
            _value = aValue;
        }

        internal override string Value
        {
            get { return _value.ToString("R", CultureInfo.InvariantCulture); }
        }

        internal override double AsDouble
        {
            get { return _value; }
        }

        internal override void WriteTo(StringBuilder aBuilder)
        {
            aBuilder.Append(Value);
        }
    }
}
