using UnityEngine;

public class MainMenuLoader : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		// FirstGui is shown once and then cleared, so later loads open "UiPlay".
		if (GuiManager.Instance.FirstGui != string.Empty)
		{
			GuiManager.Instance.ChangeGui (GuiManager.Instance.FirstGui);
			GuiManager.Instance.FirstGui = string.Empty;
		}
		else
			GuiManager.Instance.ChangeGui ("UiPlay");
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
