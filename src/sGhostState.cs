using UnityEngine;

/// <summary>
/// One sample of a recorded ghost run: where the bike was, its rotation as Euler angles, its
/// velocity, and the race time of the sample.
/// </summary>
public struct sGhostState
{
	public Vector3 position;
	public Vector3 rotation;
	public Vector3 velocity;
	public float time;
}
