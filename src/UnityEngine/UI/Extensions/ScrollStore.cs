using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Scroll-snap companion for the store list; it holds no selection logic.
    /// </summary>
    public class ScrollStore : MonoBehaviour
    {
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
    }
}
