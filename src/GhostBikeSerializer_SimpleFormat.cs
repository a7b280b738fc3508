/*
 * Writes a ghost run as plain delimited text and reads it back. The first '#'-separated segment
 * holds twelve '|'-separated run values in a fixed order, and each later segment holds one state's
 * six values. Deserialize takes fields by position with a running index, so the field order in
 * Serialize and Deserialize must stay the same. Floats are written with two decimals in the
 * invariant culture.
 */
using UnityEngine;
using System;
using System.Globalization;

public class GhostBikeSerializer_SimpleFormat : GhostBikeSerializerAbstract
{
	[SerializeField]private bool _debug = false;

	/// <summary>
	/// Separates values within a segment, while _separadorLinea separates the run values from the
	/// first state and each state from the next.
	/// </summary>
	private char _separador = '|';
	private char _separadorLinea = '#';


	public GhostBikeSerializer_SimpleFormat() : base()
	{
		// do nothing
	}

	public override float GetMatchVersion()
	{
		return 0f;
	}

	public override GhostBike Deserialize(string filedata)
	{
		if(_debug)Debug.Log("Loading Ghost Bike...");

		//parse credentials
		GhostBike lvGhostBike = new GhostBike();
		// Element 0 holds the run values and every later element holds one state; a ghost with no
		// states has no '#', so Split returns only element 0 and the state loop never runs.
		string[] lines = filedata.Split(_separadorLinea);
		string[] fields = lines[0].Split(_separador);
		// The index moves on after each read, so values are taken in the exact order Serialize
		// appended them; fewer than twelve fields throws IndexOutOfRangeException, extra fields
		// are ignored, and an empty string fails at the first float.Parse.
		int index = 0;

		//fill fields
		lvGhostBike.Time = float.Parse( fields[index++], CultureInfo.InvariantCulture);
		lvGhostBike.Bike = (eBike)int.Parse( fields[index++]); // moto
		lvGhostBike.Category = (eBikeCategory)int.Parse( fields[index++]); // category
		lvGhostBike.Driver = (eDriver)int.Parse( fields[index++]); // driver
		lvGhostBike.PlayerName = fields[index++];
		lvGhostBike.Country = fields[index++];
		lvGhostBike.TrafficSeed = int.Parse(fields[index++]);
		lvGhostBike.Weather = (eWeather)int.Parse( fields[index++]); // weather
		lvGhostBike.Night = int.Parse(fields[index++]) == 1; // night
		// Only r, g and b are stored, so alpha comes back as 1.
		lvGhostBike.Color = new Color(float.Parse(fields[index++], CultureInfo.InvariantCulture), float.Parse(fields[index++], CultureInfo.InvariantCulture), float.Parse(fields[index++], CultureInfo.InvariantCulture));

		if(_debug)Debug.Log("bike: "+ lvGhostBike.Bike +"  driver:" + lvGhostBike.Driver + " PlayerName " + lvGhostBike.PlayerName);

		// parse ghost states
		for(int i=1; i<lines.Length; ++i){
			// The index is reset for each segment because every state starts its own six-field
			// sequence: position x, position z, rotation z, velocity x, velocity z and time.
			index = 0;
			fields = lines[i].Split(_separador);
			// add state
			sGhostState ghostState = new sGhostState();
			ghostState.position = new Vector3( float.Parse(fields[index++], CultureInfo.InvariantCulture), 0f, float.Parse(fields[index++], CultureInfo.InvariantCulture) );
			ghostState.rotation = new Vector3( 0f, 0f, float.Parse(fields[index++], CultureInfo.InvariantCulture));
			ghostState.velocity = new Vector3( float.Parse(fields[index++], CultureInfo.InvariantCulture), 0f, float.Parse(fields[index++], CultureInfo.InvariantCulture));
			ghostState.time = float.Parse(fields[index++], CultureInfo.InvariantCulture);
			lvGhostBike.States.Add(ghostState);
		}

		return lvGhostBike;
	}

	public override string Serialize(GhostBike ghost)
	{
		// credentials dict
		string dataString = string.Empty;

		//save time and bike (moto), etc.
		dataString = dataString + ghost.Time.ToString("f2", CultureInfo.InvariantCulture);
		dataString = dataString + _separador + ((int)ghost.Bike).ToString();
		dataString = dataString + _separador + ((int)ghost.Category).ToString();
		dataString = dataString + _separador + ((int)ghost.Driver).ToString();
		dataString = dataString + _separador + ghost.PlayerName;
		dataString = dataString + _separador + ghost.Country;
		dataString = dataString + _separador + ghost.TrafficSeed.ToString();
		dataString = dataString + _separador + ((int)ghost.Weather).ToString();
		dataString = dataString + _separador + (ghost.Night ? "1":"0");
		Color lvTempColor = ghost.Color;
		dataString = dataString + _separador + lvTempColor.r.ToString("f2", CultureInfo.InvariantCulture);
		dataString = dataString + _separador + lvTempColor.g.ToString("f2", CultureInfo.InvariantCulture);
		dataString = dataString + _separador + lvTempColor.b.ToString("f2", CultureInfo.InvariantCulture);

		// Each state is put after a '#' rather than before one, so the text never ends with an
		// empty segment; for example, a ghost with one state gives "<run
		// values>#1.00|2.00|0.50|3.00|4.00|0.10".
		for(int i=0; i<ghost.States.Count; i++){
			dataString = dataString + _separadorLinea;
			dataString = dataString + ghost.States[i].position.x.ToString("f2", CultureInfo.InvariantCulture);
			dataString = dataString + _separador + ghost.States[i].position.z.ToString("f2", CultureInfo.InvariantCulture);
			dataString = dataString + _separador + ghost.States[i].rotation.z.ToString("f2", CultureInfo.InvariantCulture);
			dataString = dataString + _separador + ghost.States[i].velocity.x.ToString("f2", CultureInfo.InvariantCulture);
			dataString = dataString + _separador + ghost.States[i].velocity.z.ToString("f2", CultureInfo.InvariantCulture);
			dataString = dataString + _separador + ghost.States[i].time.ToString("f2", CultureInfo.InvariantCulture);
		}

		return dataString;
	}
}
