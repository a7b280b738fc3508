/*
 * Pairs one bike type with a male and a female animator override controller, exposed read-only so
 * an arm controller can pick the pair for the configured bike.
 */
using UnityEngine;

public class ArmAnimation : MonoBehaviour
{
	[SerializeField] private AnimatorOverrideController _animatorMale;
	public AnimatorOverrideController AnimatorMale
	{
		get { return _animatorMale; }
	}

	[SerializeField] private AnimatorOverrideController _animatorFemale;
	public AnimatorOverrideController AnimatorFemale
	{
		get { return _animatorFemale; }
	}

	[SerializeField] private eBike _bikeTypeAnimator;
	public eBike BikeTypeAnimator
	{
		get { return _bikeTypeAnimator; }
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
