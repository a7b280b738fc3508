/*
 * In race mode, a player car's collision with an object tagged IACarCollider makes
 * CarController.raceCollision run every frame for _maxTimeInColission seconds; a hit during that
 * window does not restart the timer.
 */
using UnityEngine;

public class BlinkController : MonoBehaviour {

	private float _timeInColission;
	private bool _inCollisionRace;
	private bool _isIa;
	private bool _inGame;

	private Rigidbody _rigidbody;
	private Collider _collider;
	private Vector3 _minVelocity;

	[SerializeField]
	private float _maxTimeInColission = 1f;

	private CarController _carController;

	void Start () 
	{
		// Outside race mode nothing is cached and _inGame stays false, so collisions are ignored.
		if (Game.Instance && Game.Instance.getGameMode() == eGameMode.Race)
		{
			this._carController = this.GetComponent<CarController>();

			this._inGame = this._carController.InGame;
			this._isIa = this._carController.IsIA;
			this._collider = this._carController.Collider;
			this._rigidbody = this._carController.Rigidbody;
			this._minVelocity = new Vector3(0, 0, 72);
			this._timeInColission = this._maxTimeInColission;
		}
	}

	void Update () 
	{
		if (_inCollisionRace)
		{
			if (_timeInColission > 0)
			{
				_timeInColission -= Time.deltaTime;
				this._carController.raceCollision();
			} 
			else 
			{
				this._timeInColission = this._maxTimeInColission;
				this._inCollisionRace = false;
			}
		}
	}


	protected void OnCollisionEnter (Collision col) 
	{

		// _inGame and _isIa are read once in Start, so later changes on CarController are not seen
		// here.
		if (this._inGame && !this._isIa && col.gameObject.tag == "IACarCollider")
		{
			this.CollisionRace();
		}
	}

	private void CollisionRace () 
	{
		this._inCollisionRace = true;
	}

}
