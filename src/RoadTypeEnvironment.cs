using UnityEngine;

/// <summary>
/// Holds the biome assigned to this object in the inspector.
/// </summary>
public class RoadTypeEnvironment : MonoBehaviour {

	[SerializeField]
	private eRoadType environment;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public eRoadType getEnvironment()
	{
		return environment;
	}
}
