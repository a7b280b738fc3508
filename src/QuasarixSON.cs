/*
 * Reads and writes a flat text format of key=value pairs separated by commas, where square
 * brackets wrap nested values. Parse builds a string dictionary, ParseArray splits bracketed
 * items, and ParseArrayMap combines the two. Serialize, SerializeArray and Encapsulate produce the
 * text, and they do not escape anything. Encode and Decode swap the four delimiter characters for
 * percent codes, so a value can contain them.
 */
using System;
using System.Collections.Generic;

public class QuasarixSON {

	/// <summary>
	/// Tracks bracket depth. At depth 0, '=' ends a key and ',' stores the pending value; inside
	/// brackets, characters are copied verbatim, except the outermost pair. For example,
	/// "a=1,b=[x=2]" gives a → "1" and b → "x=2". A final value without a trailing comma is stored
	/// on the last character.
	/// </summary>
	public static Dictionary<string, string> Parse(string data)
	{
		Dictionary<string, string> result = new Dictionary<string, string> ();
		string key = string.Empty;
		string lastKey = string.Empty;

		int indexChild = 0;
		for (int i = 0; i < data.Length; ++i)
		{
			if (data[i].Equals('='))
			{
				if (indexChild == 0)
				{
					// The key is entered with an empty value at once, so "a=" at the end of the
					// text still yields a with "".
					result[key] = string.Empty;
					lastKey = key;
					key = string.Empty;
				}
				else
					key += data[i];
			}
			else if (data[i].Equals(','))
			{
				if (indexChild == 0)
				{
					if (!string.IsNullOrEmpty (lastKey))
						result [lastKey] = key;
					lastKey = string.Empty;
					key = string.Empty;
				}
				else
					key += data[i];
			}
			else if (data[i].Equals('['))
			{
				indexChild++;
				if (indexChild > 1)
					key += data [i];
			}
			else if (data[i].Equals(']'))
			{
				indexChild--;
				if (indexChild == 0)
				{
					result [lastKey] = key;
					key = string.Empty;
					lastKey = string.Empty;
				}
				else
					key += data[i];
			}
			else
			{
				key += data [i];

				if (i == data.Length - 1 && !string.IsNullOrEmpty(lastKey))
				{
					result [lastKey] = key;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Collects the contents of each top-level bracket pair and drops commas between them. For
	/// example, "[a=1],[b=2]" gives "a=1" and "b=2". Characters outside any brackets are added to
	/// the next item.
	/// </summary>
	public static List<string> ParseArray(string data)
	{
		List<string> result = new List<string> ();
		string key = string.Empty;
		int indexChild = 0;
		for (int i = 0; i < data.Length; ++i)
		{
			if (data [i].Equals (','))
			{
				if (indexChild != 0)
					key += data [i];
			} else if (data [i].Equals ('['))
			{
				indexChild++;
				if (indexChild > 1)
					key += data [i];
			} else if (data [i].Equals (']'))
			{
				indexChild--;
				if (indexChild != 0)
				{
					key += data [i];
				} else
				{
					result.Add (key);
					key = string.Empty;
				}
			} else
			{
				key += data [i];
			}
		}
		return result;
	}

	public static List<Dictionary<string, string>> ParseArrayMap(string data)
	{
		List<string> array = ParseArray (data);
		List<Dictionary<string, string>> result = new List<Dictionary<string, string>> ();
		for (int i = 0; i < array.Count; ++i)
			result.Add (Parse (array [i]));

		return result;
	}

	public static string Serialize(Dictionary<string, string> values)
	{
		List<string> temp = new List<string> ();

		foreach (KeyValuePair<string, string> item in values)
		{
			temp.Add( SerializeKeyValue (item.Key, item.Value) );
		}

		return string.Join (",", temp.ToArray ());
	}

	/// <summary>
	/// The value is written as given, so one containing ',', '=' or brackets needs Encode first.
	/// </summary>
	public static string SerializeKeyValue(string key, string value)
	{
		return string.Format ("{0}={1}", key, value);
	}

	/// <summary>
	/// Wraps each element in brackets in the caller's list itself, then wraps the comma-joined
	/// result in one more pair.
	/// </summary>
	public static string SerializeArray(List<string> values)
	{
		for (int i = 0; i < values.Count; ++i)
			values[i] = string.Format ("[{0}]", values[i]);
		return string.Format ("[{0}]", string.Join (",", values.ToArray()));
	}

	public static string SerializeArrayMap(List<Dictionary<string, string>> map)
	{
		List<string> temp = new List<string> ();

		foreach (Dictionary<string, string> item in map) 
		{
			temp.Add (Serialize (item));
		}

		return SerializeArray( temp );
	}

	public static string Encapsulate(Dictionary<string, string> values)
	{
		return string.Format ("[{0}]", Serialize (values));
	}

	public static string Encapsulate(string value)
	{
		return string.Format ("[{0}]", value);
	}

	/// <summary>
	/// Drops the first and last characters without checking what they are; text of length 0 or 1
	/// gives an empty dictionary.
	/// </summary>
	public static Dictionary<string, string> Descapsulate(string data)
	{
		if(data.Length > 1)
			return Parse (data.Substring (1, data.Length - 2));
		return new Dictionary<string, string>();
	}

	/// <summary>
	/// For example, "a,b" becomes "a%044b"; Decode reverses the four replacements.
	/// </summary>
	public static string Encode(string data)
	{
		return data.Replace("[", "%091")
			.Replace("]", "%093")
			.Replace(",", "%044")
			.Replace("=", "%061");
	}

	public static string Decode(string data)
	{
		return data.Replace("%091", "[")
			.Replace("%093", "]")
			.Replace("%044", ",")
			.Replace("%061", "=");
	}
}
