/// <summary>
/// The camera views, saved as an int. The number is also the changecamera message id, where 2 is the
/// first person view.
/// </summary>
public enum eCamara
{
	BACK = 0,
	CamaraFirstPerson = 2
}
