/*
 * Reacts to a selection in the character scroller. It plays the scroll sound and resets the
 * previously highlighted button to normal size. It then enlarges the child now selected in this
 * object's HorizontalScrollSnap to 1.2 times and remembers it for the next call. Finally it tells
 * UiCharacterSelection which CharacterType to instantiate.
 */
using UnityEngine;
using UnityEngine.UI;
namespace UnityEngine.UI.Extensions
{ 
    public class ScrollCharacter : MonoBehaviour
    {
        [SerializeField] private UiCharacterSelection _ucs;
        private GameObject _actualButton;
        private GameObject _lastButton;
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void selectCharacter()
        {
            SoundControllerUI.Instance.playScrollSound();
            // On the first call there is no previous button to reset.
            if (_lastButton != null)
            {
                _lastButton.transform.localScale = new Vector3(1, 1, 1);
            }
            _actualButton = gameObject.GetComponent<HorizontalScrollSnap>().GetChildrenSelected();
            _actualButton.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            _lastButton = _actualButton;
            _ucs.instantiateCharacter(_actualButton.GetComponent<ButtonCharacter>().CharacterType);
        }
    }
}
