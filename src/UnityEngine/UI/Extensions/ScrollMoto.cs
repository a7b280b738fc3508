/*
 * Reacts to a selection in the bike scroller. It plays the scroll sound and scales the previously
 * selected ButtonMoto down. It then scales up the child now selected in this object's
 * HorizontalScrollSnap and remembers it for the next call. Finally it passes that button's
 * BikeType to UiMotoSelection to instantiate.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class ScrollMoto : MonoBehaviour
    {
        [SerializeField] private UiMotoSelection _ums;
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

        public void selectMoto()
        {
            SoundControllerUI.Instance.playScrollSound();
            if (_lastButton != null)
            {
                // On the first call there is no previous button to shrink.
                _lastButton.GetComponent<ButtonMoto>().scaleToSmall();
            }
            _actualButton = gameObject.GetComponent<HorizontalScrollSnap>().GetChildrenSelected();
            var midbutton = _actualButton.GetComponent<ButtonMoto>();
            midbutton.scaleToBig();
            _lastButton = _actualButton;
            _ums.instantiateMoto(midbutton.BikeType);
        }
    }
}
