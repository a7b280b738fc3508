using UnityEngine;
using VELMENIX.Util;

/// <summary>
/// Writes PlayerCustomData as a JSON object and reads it back. A player who never saved data (empty
/// or null text, or no language) reads as English, so the language is always a number.
/// </summary>
public class PlayerCustomDataSerializer
{
    public string Serialize(PlayerCustomData data)
    {
        JSONNode values = new JSONObject();
        values["language"] = data.language;
        return values.ToString();
    }

    public PlayerCustomData Deserialize(string text)
    {
        PlayerCustomData data = new PlayerCustomData();
        if (!string.IsNullOrEmpty(text))
        {
            data.language = JSONNode.Parse(text)["language"];
        }
        int number;
        if (!int.TryParse(data.language, out number))
        {
            data.language = ((int)SystemLanguage.English).ToString();
        }
        return data;
    }
}
