// The mode screens, Resources/Ui/UiModeSelection and UiModeSelectionV2 (challenge mode on), and the
// difficulty screen, Resources/Ui/UiDifficultySelection.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static partial class MenuScreens
{
    /// <summary>
    /// The mode tiles (goOneWay, goTwoWay, goOneOnOne, goDay, goNight, goPlay, goWeatherSelection are
    /// taps). V2 adds the ghost race, challenge and login reward tiles and the challenges badge; in the
    /// plain screen those tiles are held hidden.
    /// </summary>
    static GameObject BuildModeSelection(string name, bool challengeMode)
    {
        GameObject root = Inspector.Gui(name);
        // Read by animAndChangeGui and animExit ("exit" half-way) and animNextGui.
        root.AddComponent<Animator>();
        UiModeSelection screen = root.AddComponent<UiModeSelection>();

        Inspector.Set(screen, "_buttonOnWay", Tile(root, "OneWay", null));
        Inspector.Set(screen, "_buttonTwoWay", Tile(root, "TwoWay", null));
        Inspector.Set(screen, "_buttonOneOnOne", Tile(root, "OneOnOne", null));
        Inspector.Set(screen, "_buttonDay", Tile(root, "Day", "txtDay"));
        Inspector.Set(screen, "_buttonNight", Tile(root, "Night", "txtNight"));
        Inspector.Set(screen, "_buttonPlay", Button(root, "Play", "txtPlay"));
        Button(root, "Weather", null);

        ButtonModeSelection ghost = Tile(root, "RaceVsGhost", null);
        ButtonModeSelection challenge = Tile(root, "Challenge", "txtChallengeTitle");
        ButtonModeSelection loginReward = Tile(root, "LoginReward", null);
        Inspector.Set(screen, "_buttonRaceVsGhost", ghost);
        Inspector.Set(screen, "_buttonChallenge", challenge);
        Inspector.Set(screen, "_buttonLoginReward", loginReward);
        // The reward the login gives, set by the screen.
        Inspector.Set(screen, "_loginText", LangLabel(loginReward.gameObject, "Text", "txtLoginReward"));

        // The loading screen shown while a quick match or the challenge screen is on its way.
        GameObject loading = Inspector.Child(root, "LoadingScreen");
        Inspector.Set(screen, "_loadingScreen", loading);
        Inspector.Set(screen, "_loadingWheel", Inspector.Child<Image>(loading, "LoadingWheel"));

        // The challenges badge: hidden until the server counts some.
        GameObject badge = Inspector.Child(root, "ChallengesCount");
        Text count = Inspector.Label(badge, "Text");
        badge.SetActive(false);
        GameObject mask = Inspector.Child(root, "ChallengesMask");
        mask.SetActive(false);
        Inspector.Set(screen, "_challengesCountContainer", badge);
        Inspector.Set(screen, "_challengesMask", mask);
        Inspector.Set(screen, "_challengesCount", count);

        if (challengeMode)
        {
            UiModeSelection_NotificationsCount notifications = root.AddComponent<UiModeSelection_NotificationsCount>();
            Inspector.Set(notifications, "_challengesCountContainer", badge);
            Inspector.Set(notifications, "_challengesMask", mask);
            Inspector.Set(notifications, "_challengesCount", count);
        }
        else
        {
            ghost.gameObject.SetActive(false);
            challenge.gameObject.SetActive(false);
            loginReward.gameObject.SetActive(false);
        }
        return root;
    }

    /// <summary>A tile of a picker, with the highlight it shows while chosen (hidden until then).</summary>
    static ButtonModeSelection Tile(GameObject parent, string name, string languageId)
    {
        GameObject button = Button(parent, name, languageId);
        ButtonModeSelection tile = button.AddComponent<ButtonModeSelection>();
        GameObject selected = Inspector.Child(button, "Selected");
        selected.SetActive(false);
        Inspector.Set(tile, "_selected", selected);
        return tile;
    }

    /// <summary>
    /// The difficulty tiles (goEasy, goNormal, goHard, goExtreme, goPlay, goBack are taps), each with
    /// the reward a win at that level pays.
    /// </summary>
    static GameObject BuildDifficultySelection()
    {
        GameObject root = Inspector.Gui("UiDifficultySelection");
        // Read by animAndChangeGui ("exit" half-way).
        root.AddComponent<Animator>();
        UiDifficultySelection screen = root.AddComponent<UiDifficultySelection>();
        DifficultyTile(root, screen, "Easy");
        DifficultyTile(root, screen, "Normal");
        DifficultyTile(root, screen, "Hard");
        DifficultyTile(root, screen, "Extreme");
        Inspector.Set(screen, "_buttonPlay", Button(root, "Play", "txtPlay"));
        Inspector.Set(screen, "_loadingScreen", Inspector.Child(root, "LoadingScreen"));
        return root;
    }

    static void DifficultyTile(GameObject root, UiDifficultySelection screen, string level)
    {
        ButtonModeSelection tile = Tile(root, level, null);
        Inspector.Set(screen, "_button" + level, tile);
        Inspector.Set(screen, "Reward" + level, Inspector.Label(tile.gameObject, "Reward"));
    }
}
