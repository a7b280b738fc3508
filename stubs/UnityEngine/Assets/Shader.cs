// Stand-in for UnityEngine.Shader: property names mapped to stable ids; nothing is compiled or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        public Shader()
        {
        }

        /// <summary>The id of a property name: the same name always gives the same id in a run.</summary>
        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                int id;
                if (!s_Ids.TryGetValue(name ?? string.Empty, out id))
                {
                    id = s_Ids.Count + 1;
                    s_Ids[name ?? string.Empty] = id;
                }
                return id;
            }
        }
    }
}
