/*
 * Forwards JSON text to JSONNode.Parse and returns the parsed node.
 */
using BestHTTP;

namespace VELMENIX.Util
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
