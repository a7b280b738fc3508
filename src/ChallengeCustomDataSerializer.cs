using VELMENIX.Util;

/// <summary>
/// Writes ChallengeCustomData as a JSON object (numbers in the invariant culture) and reads it
/// back. A missing field, such as the receiver's before they race, reads as 0; empty text reads as
/// all zeros.
/// </summary>
public class ChallengeCustomDataSerializer
{
    public string Serialize(ChallengeCustomData data)
    {
        JSONNode values = new JSONObject();
        values["p1_bike"] = (int)data.p1_bike;
        values["p1_time"] = new JSONNumber(data.p1_time);
        values["p2_bike"] = (int)data.p2_bike;
        values["p2_time"] = new JSONNumber(data.p2_time);
        values["match_version"] = new JSONNumber(data.match_version);
        return values.ToString();
    }

    public ChallengeCustomData Deserialize(string text)
    {
        ChallengeCustomData data = new ChallengeCustomData();
        if (string.IsNullOrEmpty(text))
        {
            return data;
        }
        JSONNode values = JSONNode.Parse(text);
        data.p1_bike = (eBike)(int)(float)values["p1_bike"];
        data.p1_time = values["p1_time"];
        data.p2_bike = (eBike)(int)(float)values["p2_bike"];
        data.p2_time = values["p2_time"];
        data.match_version = values["match_version"];
        return data;
    }
}
