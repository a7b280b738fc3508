/// <summary>
/// The scenes GuiManager loads. The name is the scene name; GuiManager tests SceneInGame as 0.
/// </summary>
public enum eScenes
{
	SceneInGame = 0,
	SceneMenu = 1
}
