/*
 * Keeps the speed in km/h exactly as passed in, and the distance since the last call measured
 * along z only, since x and y are zeroed.
 */
using UnityEngine;

public class Speedometer
{
    private Vector3 lastPos;
    public float KPH;
    public float Distance;

    public void SetSpeed(Vector3 currentPosition,float pVelocityKPH){

		currentPosition.x = 0f;
		currentPosition.y = 0f;
		
        Distance = Vector3.Distance(lastPos ,currentPosition); 
        lastPos = currentPosition; 

        KPH = pVelocityKPH; 

    }

}
