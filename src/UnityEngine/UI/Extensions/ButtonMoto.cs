using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// A bike selection button in the garage scroll. Pressing it centres the selection pager on
	/// this button's index; ScrollMoto grows the centred button and shrinks the previous one.
	/// </summary>
	public class ButtonMoto : MonoBehaviour
	{
		private global::eBike _bikeType;
		private int _index;
		[SerializeField] private Image _image;
		private global::UiMotoSelection _uiMotoSelection;

		public global::eBike BikeType {
			get {
				return _bikeType;
			}
		}

		public void createButton(string pName, global::eBike pBikeType, global::UiMotoSelection pUiMotoSelection, int pIndex, Sprite image)
		{
			// The name identifies the button among the scroll's children.
			gameObject.name = pName;
			_bikeType = pBikeType;
			_index = pIndex;

			// A null sprite keeps the image from the prefab.
			if (image != null) {
				_image.sprite = image;
			}

			_uiMotoSelection = pUiMotoSelection;
		}

		public void scaleToSmall()
		{
			transform.localScale = new Vector3(1f, 1f, 1f);
		}

		public void scaleToBig()
		{
			transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		}

		public void pressButton()
		{
			// createButton must have run first; otherwise _uiMotoSelection is null here.
			_uiMotoSelection.Hsp.centerPage(_index);
		}
	}
}
