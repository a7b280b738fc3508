using System;

/// <summary>
/// The gap range, in metres, between one traffic car and the next.
/// </summary>
[Serializable]
public struct sTrafficDistance
{
	public float Min;
	public float Max;
}
