// The store, offer, rate, options, challenge, achievement, leaderboard and debug screens, Resources/Ui/<name>.
using Language.Components;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static partial class MenuScreens
{
    public static void RegisterStoreOptionsChallenges()
    {
        Host.RegisterPrefab("Ui/UiStore", BuildStore);
        Host.RegisterPrefab("Ui/UiPushIap", BuildPushIap);
        Host.RegisterPrefab("Ui/UiRate", BuildRate);
        Host.RegisterPrefab("Ui/UiGameOptions", BuildGameOptions);
        Host.RegisterPrefab("Ui/UiWaiting", BuildWaiting);
        Host.RegisterPrefab("Ui/UiSearchingPlayers", BuildSearchingPlayers);
        Host.RegisterPrefab("Ui/UiChallenge", BuildChallenge);
        Host.RegisterPrefab("Ui/UiChallengeHistorial", BuildChallengeHistorial);
        Host.RegisterPrefab("Ui/UiShareChallenge", BuildShareChallenge);
        Host.RegisterPrefab("Ui/UiAchievements", BuildAchievements);
        Host.RegisterPrefab("Ui/UiLeaderboard", BuildLeaderboard);
        Host.RegisterPrefab("Ui/UiTest", BuildTest);
        Host.RegisterPrefab("Ui/UiTestBanner", BuildTestBanner);
        Host.RegisterPrefab("Ui/TestChangeLanguage", BuildTestChangeLanguage);
    }

    /// <summary>A horizontal page scroll, with the ScrollRect the store turns on and off.</summary>
    static HorizontalScrollSnap Scroll(GameObject parent)
    {
        HorizontalScrollSnap snap = Inspector.Child<HorizontalScrollSnap>(parent, "Scroll");
        snap.gameObject.AddComponent<ScrollRect>();
        return snap;
    }

    // ---- store ------------------------------------------------------------------------------

    static GameObject BuildStore()
    {
        GameObject root = Inspector.Gui("UiStore");
        root.AddComponent<Animator>();
        UiStore store = root.AddComponent<UiStore>();
        Inspector.Label(root, "Title", "txtStore");
        Inspector.Set(store, "_hsp", Scroll(root));
        Inspector.Set(store, "_itemPrefab", StorePack(root));
        return root;
    }

    /// <summary>One store pack (ButtonStoreObj), hidden: the store clones it once per pack.</summary>
    static GameObject StorePack(GameObject parent)
    {
        GameObject item = Inspector.Child(parent, "ButtonStoreObj");
        ButtonStoreObj button = item.AddComponent<ButtonStoreObj>();
        // One icon per eStoreId, read by the pack's value.
        Sprite[] icons = new Sprite[System.Enum.GetValues(typeof(eStoreId)).Length];
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i] = new Sprite();
            icons[i].name = "icon" + (eStoreId)i;
        }
        Inspector.Set(button, "_iconList", icons);
        Inspector.Set(button, "_text", Inspector.Label(item, "_text"));
        // The quantity box is tinted by swapping its Image's sprite.
        GameObject quantity = Inspector.Child<Image>(item, "_quantityContainer").gameObject;
        Inspector.Set(button, "_quantityContainer", quantity);
        Inspector.Set(button, "_quantity", Inspector.Label(quantity, "_quantity"));
        GameObject buy = Inspector.Child(item, "_button");
        Inspector.Set(button, "_button", buy);
        Inspector.Set(button, "_buy", Inspector.Label(buy, "_buy"));
        Inspector.Set(button, "_price", Inspector.Label(buy, "_price"));
        GameObject video = Inspector.Child(item, "_buttonVideo");
        Inspector.Set(button, "_buttonVideo", video);
        Inspector.Set(button, "_watch", Inspector.Label(video, "_watch"));
        item.SetActive(false);
        return item;
    }

    /// <summary>
    /// The pack offer: the starter pack labels, the remove-ads labels, or the pack panel with its
    /// title and quantity; the price sits on the buy button.
    /// </summary>
    static GameObject BuildPushIap()
    {
        GameObject root = Inspector.Gui("UiPushIap");
        UiPushIap push = root.AddComponent<UiPushIap>();
        Inspector.Set(push, "_starterPackLabels", Inspector.Child<StarterPackLabels>(root, "StarterPackLabels"));
        Inspector.Set(push, "_removeAdsLabels", Inspector.Child<PushRemoveAdsLabels>(root, "PushRemoveAdsLabels"));
        GameObject panel = Inspector.Child(root, "_packPanel");
        Inspector.Set(push, "_packPanel", panel);
        Inspector.Set(push, "_title", Inspector.Label(panel, "_title"));
        Inspector.Set(push, "_quantity", Inspector.Label(panel, "_quantity"));
        GameObject buy = Inspector.Child(root, "_btnBuy");
        Inspector.Set(push, "_btnBuy", buy);
        Inspector.Label(buy, "Label", "txtBuy");
        Inspector.Set(push, "_price", Inspector.Label(buy, "_price"));
        GameObject watch = Inspector.Child(root, "_btnWatch");
        Inspector.Set(push, "_btnWatch", watch);
        Inspector.Label(watch, "Label", "txtWatchRewarded");
        return root;
    }

    // ---- rate -------------------------------------------------------------------------------

    /// <summary>The rate prompt: its text, and the Rate and Later buttons (goRate and goLater are taps).</summary>
    static GameObject BuildRate()
    {
        GameObject root = Inspector.Gui("UiRate");
        root.AddComponent<UiRate>();
        Inspector.Label(root, "Text", "txtRateText");
        Inspector.Label(Inspector.Child(root, "Rate"), "Label", "txtRate");
        Inspector.Label(Inspector.Child(root, "Later"), "Label", "txtLater");
        return root;
    }

    // ---- options ----------------------------------------------------------------------------

    /// <summary>
    /// The options screen of the menu and the pause screen of a race in one: the code shows the
    /// title, the race buttons and the cloud options that fit. It holds the cross-promotion bubbles,
    /// which run on unscaled time, so they work in a paused race, and which ask the one-request ad
    /// manager where the main menu's banner is not on show.
    /// </summary>
    static GameObject BuildGameOptions()
    {
        GameObject root = Inspector.Gui("UiGameOptions");
        UiGameOptions options = root.AddComponent<UiGameOptions>();
        GameObject title = Inspector.Child(root, "_TitleOptions");
        Inspector.Label(title, "Label", "txtOptions");
        Inspector.Set(options, "_TitleOptions", title);
        GameObject restart = Inspector.Child(root, "_btnRrestart");
        Inspector.Label(restart, "Label", "txtRestart");
        Inspector.Set(options, "_btnRrestart", restart);
        GameObject cloud = Inspector.Child(root, "_cloudOptions");
        Inspector.Set(options, "_cloudOptions", cloud);
        Inspector.Label(Inspector.Child(cloud, "ButtonSave"), "Label", "txtSaveGame");
        Inspector.Label(Inspector.Child(cloud, "ButtonLoad"), "Label", "txtLoadGame");
        Inspector.Set(options, "_txtSave", Inspector.Label(cloud, "_txtSave"));
        // The bubble overlay and its touch reader on one object (AdBubbleEventHandler's taps).
        GameObject bubbles = Inspector.Child(root, "CrossPromotion");
        bubbles.AddComponent<AlbeTix.IxviRo.CrossPromotion.CrossPromotionController>();
        bubbles.AddComponent<AdBubbleUIController>();
        return root;
    }

    static GameObject BuildWaiting()
    {
        GameObject root = Inspector.Gui("UiWaiting");
        root.AddComponent<UIWaiting>();
        return root;
    }

    // ---- challenges -------------------------------------------------------------------------

    static GameObject BuildSearchingPlayers()
    {
        GameObject root = Inspector.Gui("UiSearchingPlayers");
        UiSearchingPlayers searching = root.AddComponent<UiSearchingPlayers>();
        Inspector.Set(searching, "_UItext", CodeLabel(root, "_UItext"));
        Inspector.Set(searching, "_flagsFolder", "Flags");
        GameObject info = Inspector.Child(root, "_opponentInfo");
        Inspector.Set(searching, "_opponentInfo", info);
        Inspector.Set(searching, "_quickmatchOpponent", Inspector.Label(info, "_quickmatchOpponent"));
        Inspector.Set(searching, "_flag", Inspector.Child<Image>(info, "_flag"));
        return root;
    }

    /// <summary>The lobby: the header page, then one ButtonChallengeObj page per player.</summary>
    static GameObject BuildChallenge()
    {
        GameObject root = Inspector.Gui("UiChallenge");
        UIChallenge lobby = root.AddComponent<UIChallenge>();
        root.AddComponent<UIChallengesController>();
        Inspector.Label(root, "Title", "txtChallengeTitle");
        Inspector.Set(lobby, "_Scroll", Scroll(root));
        Inspector.Set(lobby, "_itemPrefab", ChallengeRow(root));
        GameObject count = Inspector.Child(root, "_countContainer");
        Inspector.Set(lobby, "_countContainer", count);
        Inspector.Set(lobby, "_countText", Inspector.Label(count, "_countText"));
        return root;
    }

    /// <summary>One player row (ButtonChallengeObj), hidden: the lobby clones it per player.</summary>
    static GameObject ChallengeRow(GameObject parent)
    {
        GameObject item = Inspector.Child(parent, "ButtonChallengeObj");
        ButtonChallengeObj row = item.AddComponent<ButtonChallengeObj>();
        Inspector.Set(row, "_name", Inspector.Label(item, "_name"));
        GameObject score = Inspector.Child(item, "_won_lost");
        Inspector.Set(row, "_won_lost", score);
        Inspector.Set(row, "_txtWon", Inspector.Label(score, "_txtWon", "txtWon").GetComponent<StringLanguageSettings>());
        Inspector.Set(row, "_txtLost", Inspector.Label(score, "_txtLost", "txtLost").GetComponent<StringLanguageSettings>());
        item.SetActive(false);
        return item;
    }

    static GameObject BuildChallengeHistorial()
    {
        GameObject root = Inspector.Gui("UiChallengeHistorial");
        UIChallengeHistorial historial = root.AddComponent<UIChallengeHistorial>();
        Inspector.Set(historial, "_Scroll", Scroll(root));
        GameObject item = Inspector.Child(root, "ButtonChallengeHistorial");
        ButtonChallengeHistorial row = item.AddComponent<ButtonChallengeHistorial>();
        Inspector.Set(row, "_txtPlayerName", Inspector.Label(item, "_txtPlayerName"));
        Inspector.Set(row, "_player1Item", HistorialPlayer(item, "_player1Item"));
        Inspector.Set(row, "_player2Item", HistorialPlayer(item, "_player2Item"));
        item.SetActive(false);
        Inspector.Set(historial, "_itemPrefab", item);
        return root;
    }

    /// <summary>One player's side of a finished challenge: the time, or "did not finish".</summary>
    static UIChallengeHistorialItem HistorialPlayer(GameObject parent, string name)
    {
        UIChallengeHistorialItem player = Inspector.Child<UIChallengeHistorialItem>(parent, name);
        Inspector.Set(player, "_txtTime", Inspector.Label(player.gameObject, "_txtTime"));
        Inspector.Set(player, "_txtAbandon", Inspector.Label(player.gameObject, "_txtAbandon", "txtAbandon"));
        return player;
    }

    static GameObject BuildShareChallenge()
    {
        GameObject root = Inspector.Gui("UiShareChallenge");
        root.AddComponent<UiShareChallenge>();
        Inspector.Label(root, "Title", "txtChallengeTitle");
        return root;
    }

    // ---- achievements and leaderboard -------------------------------------------------------

    static GameObject BuildAchievements()
    {
        GameObject root = Inspector.Gui("UiAchievements");
        UiAchievements achievements = root.AddComponent<UiAchievements>();
        Inspector.Label(root, "Title", "txtAchievements");
        Inspector.Set(achievements, "_scroll", Inspector.Child<VerticalScrollSnap>(root, "Scroll"));
        // The clones are never activated by the code, so the row stays active until the list is
        // built; its name and description are switched by id.
        AchievementContainer row = Inspector.Child<AchievementContainer>(root, "AchievementContainer");
        Inspector.Set(row, "_name", CodeLabel(row.gameObject, "_name").GetComponent<Text>());
        Inspector.Set(row, "_description", CodeLabel(row.gameObject, "_description").GetComponent<Text>());
        Inspector.Set(achievements, "_btnAchievement", row);
        return root;
    }

    static GameObject BuildLeaderboard()
    {
        GameObject root = Inspector.Gui("UiLeaderboard");
        UiLeaderboard leaderboard = root.AddComponent<UiLeaderboard>();
        Inspector.Label(root, "Title", "txtLeaderboard");
        RectTransform body = (RectTransform)Inspector.Child(root, "_body").transform;
        Inspector.Set(leaderboard, "_body", body);
        Inspector.Set(leaderboard, "_lbItem", Inspector.Child<LeaderboardContainer>(body.gameObject, "LeaderboardContainer").gameObject);
        return root;
    }

    // ---- debug ------------------------------------------------------------------------------

    static GameObject BuildTest()
    {
        GameObject root = Inspector.Gui("UiTest");
        root.AddComponent<UiTest>();
        // Found by name for the ghost file id.
        Inspector.Label(root, "TextIDGhostFile");
        return root;
    }

    /// <summary>
    /// The language package's demo: a label on an id with a parameter, and one the demo gives its own
    /// text and parameter (ChangeLanguageSpanish and ChangeLanguageEnglish are taps).
    /// </summary>
    static GameObject BuildTestChangeLanguage()
    {
        GameObject root = Inspector.Gui("TestChangeLanguage");
        TestChangeLanguage demo = root.AddComponent<TestChangeLanguage>();
        Inspector.Set(demo, "m_setParameterLanguageSettings", Inspector.Label(root, "SetParameter", "txtLevel").GetComponent<StringLanguageSettings>());
        Inspector.Set(demo, "m_setParameterAndTextLanguageSettings", CodeLabel(root, "SetParameterAndText"));
        return root;
    }

    /// <summary>The banner a debug build shows while ads are on.</summary>
    static GameObject BuildTestBanner()
    {
        GameObject root = Inspector.Gui("UiTestBanner");
        root.AddComponent<UiTestBanner>();
        return root;
    }
}
