/*
 * Persistent overlay that moves itself to the last sibling whenever a GUI is added, keeping it
 * drawn on top; it unregisters when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiTestBanner : MonoBehaviour, IUiListener
{
	private void Start()
	{
		Object.DontDestroyOnLoad(base.gameObject);
		GuiManager.Instance.AddListener(this);
	}

	private void Update()
	{
	}

	private void OnDestroy()
	{
		GuiManager.Instance.RemoveListener(this);
	}

	public void onUiAdded(string pValue)
	{
		base.transform.SetAsLastSibling();
	}

	public void onUiRemove(string pValue)
	{
	}
}
