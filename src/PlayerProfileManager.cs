/// <summary>
/// Player profiles for the incoming links. This game has no profile screen: a player is met in
/// the challenge lobby (UiChallenge), so an opened profile link is a friend invite. The
/// inviter's id goes to Configuration.AddDynamicLinkId, and the lobby adds that friend when it
/// opens (UIChallengesController.AddBXFriends).
/// </summary>
public class PlayerProfileManager
{
	private static PlayerProfileManager s_instance;

	public static PlayerProfileManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new PlayerProfileManager();
			}
			return s_instance;
		}
	}

	/// <summary>The local player's Facebook name, empty before sign-in.</summary>
	public string UserName
	{
		get
		{
			if (FacebookManagerRTTM.Instance && FacebookManagerRTTM.Instance.localUser != null)
			{
				return FacebookManagerRTTM.Instance.localUser.userName;
			}
			return string.Empty;
		}
	}

	public eBike UserCar
	{
		get { return MyPlayer.Car; }
	}

	/// <summary>
	/// Opens the challenge lobby with that player. Another player's id is kept for the lobby to
	/// add as a friend; the local player's own profile just opens the lobby. The picture and the
	/// bike have no place in the lobby. During a race or the start the lobby opens when the menu
	/// loads; without a Facebook login the id waits for the player to open the lobby.
	/// </summary>
	public void ShowPlayerProfile(string user, string pictureUrl, int car)
	{
		if (!IsLocalPlayer(user))
		{
			Configuration.Instance.AddDynamicLinkId(user);
		}

		if (!GuiManager.Instance || !FacebookManagerRTTM.Instance || !FacebookManagerRTTM.Instance.isPlayerLogged)
		{
			return;
		}
		if (GuiManager.Instance.InGame || !UnityEngine.Object.FindObjectOfType<MainMenuLoader>())
		{
			GuiManager.Instance.FirstGui = "UiChallenge";
		}
		else
		{
			GuiManager.Instance.ChangeGui("UiChallenge");
		}
	}

	private bool IsLocalPlayer(string user)
	{
		if (string.IsNullOrEmpty(user))
		{
			return true;
		}
		if (user == UserName)
		{
			return true;
		}
		return FacebookManagerRTTM.Instance && user == FacebookManagerRTTM.Instance.userLocalId;
	}
}
