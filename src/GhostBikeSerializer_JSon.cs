/*
 * Stores ghosts as JSON text: header fields as numbers and strings, and the state samples as
 * integers in hundredths. Only x and z of position and velocity and z of rotation are kept.
 * Deserialize reverses Serialize, so a saved ghost loses precision below 0.01 and its y components
 * read back as 0.
 */
using VELMENIX.Util;
using UnityEngine;
using System.Globalization;

public class GhostBikeSerializer_JSon : GhostBikeSerializerAbstract  {

    [SerializeField]
    private bool _debug;


    [SerializeField]
    private float _match_version = 1.0f;

    public override float GetMatchVersion()
    {
        return _match_version;
    }



    public override GhostBike Deserialize(string filedata)
    {

        if (_debug) Debug.Log("Loading Ghost Bike...");

        GhostBike ghost = new GhostBike();

        JSONNode values = JSON.Parse(filedata);

        // Numbers are parsed with the invariant culture, so a decimal point reads the same under
        // any device locale.
        ghost.Time = float.Parse(values["time"], CultureInfo.InvariantCulture);
        ghost.Bike = (eBike) int.Parse(values["bike"]);
        ghost.Category = (eBikeCategory)int.Parse(values["category"]);

        JSONNode paint = values["paint"];
        // The three-argument Color sets alpha to 1.
        ghost.Color = new Color(float.Parse(paint["r"], CultureInfo.InvariantCulture), float.Parse(paint["g"], CultureInfo.InvariantCulture), float.Parse(paint["b"], CultureInfo.InvariantCulture));
        
        ghost.Driver = (eDriver)int.Parse(values["driver"]);

        ghost.Country = values["country"];
        ghost.PlayerName = values["playername"];

        ghost.TrafficSeed = int.Parse(values["trafficseed"]);
        ghost.Weather = (eWeather) int.Parse(values["weather"]);
        // Only 1 means night; any other value reads as day.
        ghost.Night = int.Parse(values["night"]) == 1 ? true : false;

        if (_debug) Debug.Log("bike: " + ghost.Bike + "  driver:" + (string)values["driver"] + " PlayerName " + ghost.PlayerName);

        JSONNode list = (VELMENIX.Util.JSONArray)values["state_list"];
        for (int i = 0; i < list.Count; ++i)
        {
            var element = list[i];
            sGhostState state;
            state = new sGhostState();
            // Undoes the hundredths: a stored 1234 becomes 12.34.
            state.position = new Vector3(((float)element["px"]) * 0.01f, 0, ((float)element["pz"]) * 0.01f);
            state.rotation = new Vector3(0, 0, ((float)element["rz"]) * 0.01f);
            state.velocity = new Vector3(((float)element["vx"]) * 0.01f, 0, ((float)element["vz"]) * 0.01f);
            state.time = ((float)element["t"]) * 0.01f;
            ghost.States.Add(state);
        }
        return ghost;
    }

    public override string Serialize(GhostBike ghost)
    {

        JSONNode values = new JSONObject();

        values["time"] = new JSONNumber(ghost.Time);
        values["country"] = new JSONString(ghost.Country);
        values["playername"] = new JSONString(ghost.PlayerName);

        values["bike"] = new JSONNumber((int)ghost.Bike);
        values["category"] = new JSONNumber((int)ghost.Category);
        
        values["driver"] = new JSONNumber((int)ghost.Driver);
        values["trafficseed"] = new JSONNumber(ghost.TrafficSeed);
        values["weather"] = new JSONNumber((int)ghost.Weather);
        if (ghost.Night)
            values["night"] = new JSONNumber(1);
        else
            values["night"] = new JSONNumber(0);

        JSONNode paint = new JSONObject();
        paint["r"] = new JSONNumber(ghost.Color.r);
        paint["g"] = new JSONNumber(ghost.Color.g);
        paint["b"] = new JSONNumber(ghost.Color.b);
        values["paint"] = paint;

        JSONNode list = new JSONArray();

        for (int i = 0; i < ghost.States.Count; i++)
        {
            JSONNode state = new JSONObject();
            // FloorToInt rounds down, so 12.345 stores 1234 and -0.005 stores -1, which reads back
            // as -0.01.
            state["px"] = Mathf.FloorToInt(ghost.States[i].position.x * 100);
            state["pz"] = Mathf.FloorToInt(ghost.States[i].position.z * 100);
            state["rz"] = Mathf.FloorToInt(ghost.States[i].rotation.z * 100);
            state["vx"] = Mathf.FloorToInt(ghost.States[i].velocity.x * 100);
            state["vz"] = Mathf.FloorToInt(ghost.States[i].velocity.z * 100);
            state["t"] = Mathf.FloorToInt(ghost.States[i].time * 100);
            // The empty key appends to the array.
            list.Add(string.Empty, state);
  

        }
        values["state_list"] = list;

        return values.ToString();
    }
}
