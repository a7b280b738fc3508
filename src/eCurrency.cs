/// <summary>
/// Virtual currencies. The name is the store currency id and storage key.
/// </summary>
public enum eCurrency
{
	coin1 = 0,
	coin2 = 1
}
