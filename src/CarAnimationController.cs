/*
 * Holds two serialized animator override controllers, one named male and one female, and exposes
 * them read-only; Start and Update are empty, so the component does no per-frame work.
 */
using UnityEngine;

public class CarAnimationController : MonoBehaviour
{
    [SerializeField]
    private AnimatorOverrideController _animatorMale;

    [SerializeField]
    private AnimatorOverrideController _animatorFemale;

    public AnimatorOverrideController AnimatorMale
    {
        get
        {
            return _animatorMale;
        }
    }

    public AnimatorOverrideController AnimatorFemale
    {
        get
        {
            return _animatorFemale;
        }
    }

    // Use this for initialization
    void Start()
    {
		
    }
	
    // Update is called once per frame
    void Update()
    {
		
    }
}
