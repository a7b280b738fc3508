/*
 * Recycles a road light: once the player bike passes it on z, it jumps forward by _desplazamiento,
 * and x and y are reset to 0.
 */
using UnityEngine;

public class RoadLightController : MonoBehaviour 
{

	[SerializeField]
	private float _desplazamiento;

	private Game _game;

	void Start () 
	{
		_game = Game.Instance;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(transform.position.z < _game.getPlayerBike().transform.position.z)
		{
			transform.position = new Vector3(0,0,transform.position.z + _desplazamiento);
		}
	}

}
