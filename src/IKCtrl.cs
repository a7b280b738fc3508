using UnityEngine;

/// <summary>
/// Guarantees the Animator that Start fetches.
/// </summary>
[RequireComponent(typeof(Animator))]

public class IKCtrl : MonoBehaviour {

	protected Animator animator;
	
	private Transform	rightHandObj		= null;
	private Transform	leftHandObj			= null;
	private Transform	rightFootObj		= null;
	private Transform	leftFootObj			= null;

	public bool			ikActive			= true;
	
	
	[SerializeField]
	private float valorIK = 1.0f;
	
	// Use this for initialization
	void Start () 
	{
		animator	= GetComponent<Animator>();
		// Requires a scene object named "posManoDer". Only the right hand target is assigned here.
		rightHandObj = GameObject.Find("posManoDer").transform;
	}
	
	
	/// <summary>
	/// Unity calls this only when IK Pass is enabled on the Animator layer.
	/// </summary>
	void OnAnimatorIK()
	{
		if(animator) 
		{
			//if the IK is active, set the position and rotation directly to the goal. 
			if(ikActive) 
			{
				// Set the right hand target position and rotation, if one has been assigned
				animator.SetIKPositionWeight(AvatarIKGoal.RightHand, valorIK);
				animator.SetIKRotationWeight(AvatarIKGoal.RightHand, valorIK);
				
				// Set the left hand target position and rotation, if one has been assigned
				animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, valorIK);
				animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, valorIK);

				if (rightHandObj != null) 
				{
					animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandObj.position);
					animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandObj.rotation);
				}	
				
				if (leftHandObj != null) 
				{
					animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandObj.position);
					animator.SetIKRotation(AvatarIKGoal.LeftHand, leftHandObj.rotation);
				}
			}
			// if the IK is not active, set the position and rotation of the hands back to the original position 			
			else 
			{		
				animator.SetIKPositionWeight(AvatarIKGoal.RightHand,0);
				animator.SetIKRotationWeight(AvatarIKGoal.RightHand,0);
				
				animator.SetIKPositionWeight(AvatarIKGoal.LeftHand,0);
				animator.SetIKRotationWeight(AvatarIKGoal.LeftHand,0);
			}
		}
	}
}
