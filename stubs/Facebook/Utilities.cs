// Stand-in for the Facebook SDK for Unity: Utilities.TryGetValue over a graph result dictionary.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class Utilities
	{
		/// <summary>True and the value when the key is present and holds a T; otherwise false and default.</summary>
		public static bool TryGetValue<T>(IDictionary<string, object> dictionary, string key, out T value)
		{
			object found;
			if (dictionary != null && dictionary.TryGetValue(key, out found) && found is T)
			{
				value = (T)found;
				return true;
			}
			value = default(T);
			return false;
		}
	}
}
