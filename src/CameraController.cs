using UnityEngine;

/// <summary>
/// The in-game camera on "Main Camera". It follows the player's bike either from behind or from the
/// rider's eyes, as Configuration's camera says, and switching view is broadcast so the bike and
/// rider swap to the matching model.
/// </summary>
public class CameraController : MonoBehaviour
{
	[SerializeField]
	private float _distance = 4.5f;
	[SerializeField]
	private float _height = 2f;
	[SerializeField]
	private float _lookAhead = 6f;
	[SerializeField]
	private float _followSpeed = 5f;

	private CarController _target;
	private bool _firstPerson;

	/// <summary>
	/// Called on every spawn and revive. The camera jumps straight to the bike, because the
	/// countdown runs with time almost stopped.
	/// </summary>
	public void Init(CarController target)
	{
		_target = target;
		_firstPerson = Configuration.Instance.getCamara() == eCamara.CamaraFirstPerson;
		follow(1f);
	}

	/// <summary>
	/// Toggles between the back and the first-person view, saves it, and sends the new view as
	/// changecamera (first person arrives as 2).
	/// </summary>
	public void changeCamera()
	{
		eCamara camara = Configuration.Instance.getCamara() == eCamara.CamaraFirstPerson ? eCamara.BACK : eCamara.CamaraFirstPerson;
		Configuration.Instance.setCamara(camara);
		_firstPerson = camara == eCamara.CamaraFirstPerson;
		GameMessenger.Broadcast(GameMessageType.changecamera, (int)camara);
		if (_target != null)
		{
			follow(1f);
		}
	}

	void LateUpdate()
	{
		if (_target != null)
		{
			follow(Mathf.Clamp01(Time.deltaTime * _followSpeed));
		}
	}

	/// <summary>
	/// First person sits on the bike's camera target with the bike's lean. Behind the bike, only x
	/// eases toward the rider (t is the share of the gap closed); height and distance stay fixed.
	/// A crashed bike shows its low-detail model, so the view goes back behind it.
	/// </summary>
	private void follow(float t)
	{
		if (_firstPerson && !_target.Collided && _target.CameraFPSTarget != null)
		{
			transform.position = _target.CameraFPSTarget.position;
			transform.eulerAngles = _target.GetCalculatedRotation(true);
		}
		else
		{
			Vector3 pivot = _target.DriverPivot != null ? _target.DriverPivot.position : _target.transform.position;
			Vector3 position = new Vector3(Mathf.Lerp(transform.position.x, pivot.x, t), pivot.y + _height, pivot.z - _distance);
			transform.position = position;
			transform.rotation = Quaternion.LookRotation(pivot + Vector3.forward * _lookAhead - position);
		}
	}
}
