/*
 * Pairs a wheel's visual transform with its WheelCollider; rotationValue is the accumulated spin
 * in degrees.
 */
using UnityEngine;

[System.Serializable]
public class Wheel
{
    public Transform transform;
    public WheelCollider collider;
    public float rotationValue;
    public bool isFront;
}
