/// <summary>
/// What the game stores with a player on the server: the player's language, as the number of its
/// SystemLanguage, so notifications to the player can be written in it.
/// </summary>
public class PlayerCustomData
{
    public string language;
}
