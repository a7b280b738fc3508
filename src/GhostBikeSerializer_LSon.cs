/*
 * Converts a GhostBike to QuasarixSON text and back. Serialize writes each run value under a fixed
 * key, the colour as a nested r/g/b map, and every recorded state as its own map, all collected
 * into an array under "state_list". Deserialize reads the same keys, in any order, and rebuilds
 * the states in array order. Only the planar parts of each state survive the round trip, and every
 * float is written and parsed with the invariant culture, so the decimal separator is a point on
 * any device.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Reads and writes a ghost run as nested QuasarixSON key/value maps; the paint colour and each state
/// are nested as strings inside the top-level map.
/// </summary>
public class GhostBikeSerializer_LSon : GhostBikeSerializerAbstract
{

	/// <summary>
	/// When true, Deserialize logs its progress and the parsed bike, driver and player name to the
	/// Unity console.
	/// </summary>
	[SerializeField]private bool _debug = false;

	public GhostBikeSerializer_LSon() : base()
	{
		// do nothing
	}

	public override float GetMatchVersion()
	{
		return 0f;
	}

	/// <summary>
	/// Every key read here must be present, because a missing key makes the dictionary indexer
	/// throw KeyNotFoundException and a malformed number makes Parse throw FormatException; keys
	/// this method does not read are ignored.
	/// </summary>
	public override GhostBike Deserialize(string filedata)
	{
		if(_debug)Debug.Log("Loading Ghost Bike...");

		//parse credentials
		GhostBike lvGhostBike = new GhostBike();
		Dictionary<string,string> credentialsDataDict = QuasarixSON.Parse(filedata);

		//fill fields
		lvGhostBike.Time = float.Parse( credentialsDataDict["time"], CultureInfo.InvariantCulture);
		// Enum fields are stored as raw integers and cast back, so a number with no matching
		// member is kept as that value rather than rejected.
		lvGhostBike.Bike = (eBike)int.Parse( credentialsDataDict["bike"]); // moto
		lvGhostBike.Category = (eBikeCategory)int.Parse( credentialsDataDict["category"]); // category
		Dictionary<string,string> dictColor = QuasarixSON.Parse(credentialsDataDict["paint"]);
		// The three-argument Color constructor sets alpha to 1, so a saved alpha is lost; for
		// example, a paint of r 0.5, g 0.25, b 1 reads back as (0.50, 0.25, 1.00, 1).
		lvGhostBike.Color = new Color(float.Parse(dictColor["r"], CultureInfo.InvariantCulture), float.Parse(dictColor["g"], CultureInfo.InvariantCulture), float.Parse(dictColor["b"], CultureInfo.InvariantCulture));
		lvGhostBike.Driver = (eDriver)int.Parse( credentialsDataDict["driver"]); // driver
		lvGhostBike.Country = credentialsDataDict["country"];
		lvGhostBike.PlayerName = credentialsDataDict["playername"];
		lvGhostBike.TrafficSeed = int.Parse(credentialsDataDict["trafficseed"]);
		lvGhostBike.Weather = (eWeather)int.Parse(credentialsDataDict["weather"]); // weather
		// Any stored value other than 1, such as 0 or 2, gives false.
		lvGhostBike.Night = int.Parse(credentialsDataDict["night"]) == 1; // night

		if(_debug)Debug.Log("bike: "+ lvGhostBike.Bike +"  driver:" + credentialsDataDict["driver"] + " PlayerName " + lvGhostBike.PlayerName);

		// parse ghost states
		List<string> states = QuasarixSON.ParseArray(credentialsDataDict["state_list"]);
		foreach(string state in states)
		{
			// parse state
			Dictionary<string,string> stateDict = QuasarixSON.Parse(state);
			// add state
			sGhostState ghostState = new sGhostState();
			// Height, pitch and yaw are not stored, so position gets y = 0 and rotation keeps only
			// its z angle; a state saved at (3.456, 1.2, 7) comes back as (3.46, 0, 7).
			ghostState.position = new Vector3( float.Parse(stateDict["px"], CultureInfo.InvariantCulture), 0f, float.Parse(stateDict["pz"], CultureInfo.InvariantCulture) );
			ghostState.rotation = new Vector3( 0f, 0f, float.Parse(stateDict["rz"], CultureInfo.InvariantCulture));
			ghostState.velocity = new Vector3( float.Parse(stateDict["vx"], CultureInfo.InvariantCulture), 0f, float.Parse(stateDict["vz"], CultureInfo.InvariantCulture));
			ghostState.time = float.Parse(stateDict["t"], CultureInfo.InvariantCulture);
			lvGhostBike.States.Add(ghostState);
		}

		return lvGhostBike;
	}

	public override string Serialize(GhostBike ghost)
	{
		// credentials dict
		Dictionary<string,string> lvCredentialsDict = new Dictionary<string, string>();

		//save time and bike (moto), etc.
		lvCredentialsDict["time"] = ghost.Time.ToString("f2", CultureInfo.InvariantCulture);
		lvCredentialsDict["country"] = ghost.Country;
		lvCredentialsDict["playername"] = ghost.PlayerName;
		lvCredentialsDict["bike"] = ((int)ghost.Bike).ToString();
		lvCredentialsDict["category"] = ((int)ghost.Category).ToString();
		lvCredentialsDict["driver"] = ((int)ghost.Driver).ToString();
		lvCredentialsDict["trafficseed"] = ghost.TrafficSeed.ToString();
		lvCredentialsDict["weather"] = ((int)ghost.Weather).ToString();
		lvCredentialsDict["night"] = (ghost.Night ? "1":"0");

		// color
		Dictionary<string,string> lvColorDict = new Dictionary<string, string>();
		Color lvTempColor = ghost.Color;
		lvColorDict["r"] = lvTempColor.r.ToString("f2", CultureInfo.InvariantCulture);
		lvColorDict["g"] = lvTempColor.g.ToString("f2", CultureInfo.InvariantCulture);
		lvColorDict["b"] = lvTempColor.b.ToString("f2", CultureInfo.InvariantCulture);
		// The colour map is serialized on its own and stored as one nested string value, which
		// Deserialize parses again with QuasarixSON.Parse.
		lvCredentialsDict["paint"] = QuasarixSON.Encapsulate(QuasarixSON.Serialize(lvColorDict));

		// state list
		List<string> lvStateList = new List<string>();
		// One dictionary is reused for every state; this works because each pass overwrites all
		// six keys and turns the map into a string before the next pass changes it.
		Dictionary<string,string> dicState = new Dictionary<string, string>();
		for(int i=0; i<ghost.States.Count; i++){
			// Two decimals cap precision, e.g. a time of 12.345 s is stored as 12.35, with a point
			// whatever the device's culture.
			dicState["px"] = ghost.States[i].position.x.ToString("f2", CultureInfo.InvariantCulture);
			dicState["pz"] = ghost.States[i].position.z.ToString("f2", CultureInfo.InvariantCulture);
			dicState["rz"] = ghost.States[i].rotation.z.ToString("f2", CultureInfo.InvariantCulture);
			dicState["vx"] = ghost.States[i].velocity.x.ToString("f2", CultureInfo.InvariantCulture);
			dicState["vz"] = ghost.States[i].velocity.z.ToString("f2", CultureInfo.InvariantCulture);
			dicState["t"] = ghost.States[i].time.ToString("f2", CultureInfo.InvariantCulture);
			lvStateList.Add(QuasarixSON.Serialize(dicState));
		}
		lvCredentialsDict["state_list"] = QuasarixSON.SerializeArray(lvStateList);

		// serialize credentials
		return QuasarixSON.Serialize(lvCredentialsDict);
	}
}
