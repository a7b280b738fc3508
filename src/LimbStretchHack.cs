using UnityEngine;
 
/// <summary>
/// Restores the start local position after animation each frame, so animated translation can't
/// stretch the limb.
/// </summary>
public class LimbStretchHack : MonoBehaviour
{
	private Vector3 startPosition;

 
	// Remembers the starting local position.
	public void Start (){
		startPosition = transform.localPosition;
	}
 
	//LateUpdate is called every frame, if the Behaviour is enabled, but after all Update functions have been called.
    public void LateUpdate ()
    {
       //reset the position back to the remembered value
		transform.localPosition = startPosition;
    }
 
}
