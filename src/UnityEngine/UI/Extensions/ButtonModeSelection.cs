namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// A tile of the mode, day/night and difficulty pickers. The screens call selectButton on every
	/// tile of a group, true on the chosen one, so exactly one tile of a group shows as selected.
	/// </summary>
	public class ButtonModeSelection : MonoBehaviour
	{
		/// <summary>
		/// The highlight shown over the tile while it is the chosen one.
		/// </summary>
		[SerializeField] private GameObject _selected;

		public void selectButton(bool pSelected)
		{
			_selected.SetActive(pSelected);
		}
	}
}
