/*
 * Plain holder of one vehicle's control state; CarController writes and reads its axes and shares
 * the same instance with BikeNitro.
 */
using UnityEngine;

public class Inputer
{
	public bool handbreak;
	public float vertical;
	public float horizontal;

	public bool horn;

	public bool nitro;

	public void SetAxis(float pVertical, float pHorizontal){


		horizontal = pHorizontal;
		vertical = pVertical;

    }

	public void SetHorn(bool pHorn){
		horn = pHorn;
	}

	public void SetNitro(bool pNitro){
		nitro = pNitro;
	}
}
