/// <summary>
/// The looks of UIGenericPopUp.
/// </summary>
public enum ePopUpType
{
	Notification = 0,
	Warning = 1,
	Desition = 2,
	Positive = 3,
	Waiting = 4
}
