/*
 * Loading indicator that shows a title set through SetProperties and spins its wheel clockwise.
 * The rotation is one degree per frame, so the spin speed follows the frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWaiting : MonoBehaviour {
    [SerializeField]
    [Header("Text:")]
    private Text title;
    [SerializeField]
    private Image loadingWheel;

    void Start()
    {

    }

	// Update is called once per frame
	void Update () 
    {
        loadingWheel.rectTransform.Rotate(0,0,-1);
	}

    public void SetProperties(string _title)
    {
        title.text = _title;
    }

    void OnDestroy()
    {

    }
}
