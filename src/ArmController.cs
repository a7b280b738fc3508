/*
 * Drives the rider's two arm Animators. Init picks an override controller for the configured bike
 * and gender, and must run first so the animator fields are set. The brake, accelerate and reset
 * methods set the right arm's Frenar and Acelerar integers, and each call lowers the left arm's
 * Embrague by one. A shiftGear message runs animationCambio, which pulls the clutch by setting
 * Embrague to 3 and locks the right arm for one second. Each method acts only while the object is
 * active and the game state is started.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArmController : MonoBehaviour
{

	[SerializeField] private GameObject _leftArm;
	[SerializeField] private GameObject _rightArm;

	[SerializeField] private List<ArmAnimation> _overrideControllers;
	private Animator _rightArmAnimator;
	private Animator _leftArmAnimator;

	private bool _started;
	/// <summary>
	/// True for one second after a shift; while it is set, brake, accelerate and reset leave the
	/// right arm's pose alone.
	/// </summary>
	private bool _inCambio;

	// Use this for initialization
	void Start ()
	{
		_started = true;

		GameMessenger.AddListener(GameMessageType.shiftGear, animationCambio);
	}

	void OnDestroy ()
	{
		// Start is where the listener is added, so it is removed only if Start ran.
		if (_started)
		{
			GameMessenger.RemoveListener(GameMessageType.shiftGear, animationCambio);
		}
	}

	public void Init(bool isMale)
	{

		AnimatorOverrideController animatorOverrideController = null;
		// The loop does not stop at a match, so the last entry for the bike wins; with no match,
		// both arms keep their current controllers.
		foreach (var ctr in _overrideControllers)
		{
			if (ctr.BikeTypeAnimator == Configuration.Instance.Bike.GetBike())
			{
				if (isMale)
				{
					animatorOverrideController = ctr.AnimatorMale;
				}
				else
				{
					animatorOverrideController = ctr.AnimatorFemale;
				}
			}
		}
			
		_leftArmAnimator = _leftArm.GetComponent<Animator>();
		_rightArmAnimator = _rightArm.GetComponent<Animator>();
		if (animatorOverrideController != null)
		{
			// setea la misma animacion para los dos brazos
			_leftArmAnimator.runtimeAnimatorController = animatorOverrideController;
			_rightArmAnimator.runtimeAnimatorController = animatorOverrideController;
		}

		_leftArmAnimator.SetInteger("Frenar", 4);
		_leftArmAnimator.SetInteger("Acelerar", 5);
		_leftArmAnimator.SetInteger("Embrague", 0);


	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void animationBrake()
	{
		if (gameObject.activeSelf && Game.Instance.getGameState() == eGameState.started)
		{
			if (!_inCambio)
			{
				_rightArmAnimator.SetInteger("Frenar", 1);
				_rightArmAnimator.SetInteger("Acelerar", 2);
			}
			
			// Embrague counts down by one per call and never goes below zero: after a shift sets
			// it to 3, three more calls bring it back to 0.
			int embragueValue = _leftArmAnimator.GetInteger("Embrague");
		
			if (embragueValue > 0)
			{
				_leftArmAnimator.SetInteger("Embrague", embragueValue - 1);
			}
		}
	}
	
	public void animationAccelerate()
	{
		if (gameObject.activeSelf && Game.Instance.getGameState() == eGameState.started)
		{
			if (!_inCambio)
			{
				_rightArmAnimator.SetInteger("Frenar", 2);
				_rightArmAnimator.SetInteger("Acelerar", 1);
			}
			
			//Embrague
			int embragueValue = _leftArmAnimator.GetInteger("Embrague");
		
			if (embragueValue > 0)
			{
				_leftArmAnimator.SetInteger("Embrague", embragueValue - 1);
			}
		}
	}
	
	public void animationCambio()
	{
		if (gameObject.activeSelf && Game.Instance.getGameState() == eGameState.started)
		{
			//Frenar, Acelerar, Embrague
			_rightArmAnimator.SetInteger("Acelerar", 0);
			_rightArmAnimator.SetInteger("Frenar", 2);
			
			//Tirar Embrague
			_leftArmAnimator.SetInteger("Embrague", 3);

			_inCambio = true;

			// Clears _inCambio after one second; a second shift inside that window schedules
			// another clear.
			Invoke("finishInCambio", 1.0f);
		}
	}
	
	public void animationReset()
	{
		if (gameObject.activeSelf && Game.Instance.getGameState() == eGameState.started)
		{
			if (!_inCambio)
			{
				_rightArmAnimator.SetInteger("Acelerar", 0);
				_rightArmAnimator.SetInteger("Frenar", 2);
			}
			
			//Embrague
			int embragueValue = _leftArmAnimator.GetInteger("Embrague");
		
			if (embragueValue > 0)
			{
				_leftArmAnimator.SetInteger("Embrague", embragueValue - 1);
			}
		}
	}

	private void finishInCambio()
	{
		_inCambio = false;

	}

}
