/*
 * Converts between strings and bytes at one char per byte, and writes and reads flat "key":"value"
 * lists. For example, Serialize("7","coins","3") gives "id":"7","coins":"3".
 * DesSerializeFromString splits that on the quote-comma-quote and quote-colon-quote separators,
 * strips the leftover quotes and returns id → 7 and coins → 3.
 */
using System.Collections.Generic;
using System.Linq;

using GooglePlayGames.BasicApi.Quests;

public static class MilestoneSerializer
{
  public static string DeserializeFromByteArray(byte[] bytes)
  {
    // Converts back to string.
    string dataString = string.Empty;
    foreach (byte milestoneByte in bytes)
    {
      dataString += (char)milestoneByte;
    }

    return dataString;
  }

  public static byte[] SerializeToByteArray(string s)
  {
    // Converts a string to bytearray.
    byte[] progression = new byte[s.Length];
    for (int i = 0; i < s.Length; ++i)
    {
      // Keeps only the low 8 bits of each char, so characters above 255 do not survive a round
      // trip.
      progression[i] = (byte)s[i];
    }

    return progression;
  }

  public static Dictionary<string, string> DesSerializeFromString(string data){
		Dictionary<string, string> _data = new Dictionary<string, string>();
		string[] items = data.Split(new string[] {"\",\""}, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (var item in items){
			string[] keyvalue = item.Split(new string[] {"\":\""}, System.StringSplitOptions.None);
			if (keyvalue.Length == 2) {
				for (int i = 0; i < keyvalue.Length; i++) {
					keyvalue [i] = keyvalue [i].Replace ("\"", string.Empty);
				}
				// Items that do not split into exactly two parts are skipped, and a repeated key
				// makes Dictionary.Add throw.
				_data.Add (keyvalue [0], keyvalue [1]);
			}
		}
		return _data;
	}
	
  static string Serialize(string key, string value) {
	return string.Format("\"{0}\":\"{1}\"", key, value);
  }

  public static string Serialize(string id, string reward, string count)
  {
    List<string> _values = new List<string>();
    _values.Add(Serialize("id", id));
    _values.Add(Serialize(reward, count));
    return string.Join(",",_values.ToArray());
  }
}
