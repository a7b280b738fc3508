/// <summary>
/// The traffic car types. IACarSpawner casts them from 0..15.
/// </summary>
public enum eIAcar
{
	IACar0 = 0,
	IACar1 = 1,
	IACar2 = 2,
	IACar3 = 3,
	IACar4 = 4,
	IACar5 = 5,
	IACar6 = 6,
	IACar7 = 7,
	IACar8 = 8,
	IACar9 = 9,
	IACar10 = 10,
	IACar11 = 11,
	IACar12 = 12,
	IACar13 = 13,
	IACar14 = 14,
	IACar15 = 15
}
