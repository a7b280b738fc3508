/*
 * A character-selection button that stores its driver type and page index. When pressed, it asks
 * the owning UiCharacterSelection's Hsp to center on that index, so createButton must run before
 * pressButton.
 */
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
	public class ButtonCharacter : MonoBehaviour
	{
		private  global::eDriver _characterType;
		private int _index;
		[SerializeField] private Image _image;
		private  global::UiCharacterSelection _uiCharacterSelection;

		public  global::eDriver CharacterType {
			get {
				return _characterType;
			}
			set {
				_characterType = value;
			}
		}
		
		// Use this for initialization
		void Start ()
		{
		
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}

		public void createButton(global::eDriver pCharacterType,  global::UiCharacterSelection pUiCharacterSelection, int pIndex, Sprite image)
		{
			_characterType = pCharacterType;
			_index = pIndex;
						
			// A null image keeps whatever sprite the Image already has.
			if (image != null) {
				_image.sprite = image;
			}

			_uiCharacterSelection = pUiCharacterSelection;
		}

		public void pressButton()
		{

			_uiCharacterSelection.Hsp.centerPage (_index);

		}
		
	}
}
