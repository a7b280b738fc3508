/*
 * Destroys the road piece it sits on once that piece is more than 1000 units behind the player
 * bike on z, outside race mode and only while the player car has not collided.
 */
using UnityEngine;

public class RoadDestroyer : MonoBehaviour 
{
    private Game _game;
    private CarController _car;
    // Use this for initialization
    void Start()
    {
        _game = Game.Instance;
        if (_game.getPlayerBike() != null)
        {
            _car = _game.getPlayerBike().GetComponent<CarController>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The player's CarController may not exist at Start. It is fetched here when it appears,
        // and that frame does no distance test.
        if (_game.getPlayerBike()!=null && _car==null)
        {
            _car = _game.getPlayerBike().GetComponent<CarController>();

        }
        else if (_game.getGameMode() == eGameMode.Race || _game.getPlayerBike() == null)
        {
            return;
        }
        else if (transform.position.z +1000 < _game.getPlayerBike().transform.position.z)
        {
            if (!_car.Collided)
            {
                Destroy(gameObject);
            }
        }
    }
}
