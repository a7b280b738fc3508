using System;

/// <summary>
/// What a bike, driver, upgrade or paint costs. A Quantity of 0 means free.
/// </summary>
[Serializable]
public struct Price
{
	public int Quantity;
	public eCurrency Currency;
}
