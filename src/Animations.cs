using UnityEngine;

/// <summary>
/// Holds an Animator assigned in the Inspector.
/// </summary>
public class Animations : MonoBehaviour {

	[SerializeField]
	private Animator _animador;

	// Use this for initialization
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {
		
	}



}
