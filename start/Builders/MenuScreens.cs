// The menu's screens, Resources/Ui/<name>: the main menu, the garage and rider screens, mode, difficulty
// and weather selection, the daily gift, the controls tutorial, the popup and the loading screens.
using System;
using System.Collections.Generic;
using System.Reflection;
using Language.Components;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static partial class MenuScreens
{
    public static void Register()
    {
        Host.RegisterPrefab("Ui/UiPlay", BuildPlay);
        Host.RegisterPrefab("Ui/UiMotoSelection", BuildMotoSelection);
        Host.RegisterPrefab("Ui/UiCharacterSelection", BuildCharacterSelection);
        Host.RegisterPrefab("Ui/UiModeSelection", () => BuildModeSelection("UiModeSelection", false));
        Host.RegisterPrefab("Ui/UiModeSelectionV2", () => BuildModeSelection("UiModeSelectionV2", true));
        Host.RegisterPrefab("Ui/UiDifficultySelection", BuildDifficultySelection);
        Host.RegisterPrefab("Ui/UiWeatherSelection", BuildWeatherSelection);
        Host.RegisterPrefab("Ui/UiDailyGift", BuildDailyGift);
        Host.RegisterPrefab("Ui/UiTutorialControls", BuildTutorialControls);
        Host.RegisterPrefab("Ui/UiGenericPopUp", BuildGenericPopUp);
        Host.RegisterPrefab("Ui/UiLoading", BuildLoading);
        Host.RegisterPrefab("Ui/UILoadingSimple", () => Inspector.Gui("UILoadingSimple"));
    }

    // ---- helpers ------------------------------------------------------------------------------

    /// <summary>A label on a language id, handed back as its StringLanguageSettings (the code sets its attributes).</summary>
    static StringLanguageSettings LangLabel(GameObject parent, string name, string languageId)
    {
        return Inspector.Label(parent, name, languageId).GetComponent<StringLanguageSettings>();
    }

    /// <summary>A Text with a StringLanguageSettings and no id: the code gives it its id or text.</summary>
    static StringLanguageSettings CodeLabel(GameObject parent, string name)
    {
        return Inspector.Label(parent, name).gameObject.AddComponent<StringLanguageSettings>();
    }

    /// <summary>A button object showing a label on a language id (its onClick is the console's tap).</summary>
    static GameObject Button(GameObject parent, string name, string languageId)
    {
        GameObject button = Inspector.Child<Image>(parent, name).gameObject;
        if (languageId != null)
        {
            Inspector.Label(button, "Text", languageId);
        }
        return button;
    }

    /// <summary>
    /// A scroll snap's page-changed entry naming a method with no argument, as the inspector allows:
    /// call is one of the entries below, bound to the component itself, so Instantiate points the
    /// clone's event at the clone's component.
    /// </summary>
    static void OnPageChanged(HorizontalScrollSnap snap, Component target, string call)
    {
        MethodInfo entry = typeof(MenuScreens).GetMethod(call, BindingFlags.Static | BindingFlags.NonPublic);
        snap.OnSelectionPageChangedEvent.AddListener((UnityAction<int>)Delegate.CreateDelegate(typeof(UnityAction<int>), target, entry));
    }

    static void SelectMoto(ScrollMoto scroll, int page) { scroll.selectMoto(); }

    static void SelectCharacter(ScrollCharacter scroll, int page) { scroll.selectCharacter(); }

    // ---- UiPlay -------------------------------------------------------------------------------

    /// <summary>
    /// The main menu has no class: its texts, and buttons that are console taps:
    /// `tap GuiManager.ChangeGui UiMotoSelection` (Play), UiGameOptions, UiAchievements, UiLeaderboard; with the debug tools on, `tap GuiManager.AddGui UiTest`.
    /// </summary>
    static GameObject BuildPlay()
    {
        GameObject root = Inspector.Gui("UiPlay");
        Button(root, "Play", "txtPlay");
        Button(root, "Options", "txtOptions");
        Button(root, "Achievements", "txtAchievements");
        Button(root, "Leaderboard", "txtLeaderboard");
        // The cross-promotion banner: the next ad of the configured list (`tap UI_Image_Crosspromotion.GoStore` opens it).
        UI_Image_Crosspromotion banner = Inspector.Child<UI_Image_Crosspromotion>(root, "Crosspromotion");
        banner.gameObject.AddComponent<Animator>();
        Image adImage = Inspector.Child<Image>(banner.gameObject, "Image");
        adImage.enabled = false;
        Inspector.Set(banner, "_image", adImage);
        return root;
    }

    // ---- UiWeatherSelection -------------------------------------------------------------------

    /// <summary>The weather buttons (goCleared, goFog, goStorm, goSnow, goRandom and goBack are taps).</summary>
    static GameObject BuildWeatherSelection()
    {
        GameObject root = Inspector.Gui("UiWeatherSelection");
        root.AddComponent<UiWeatherSelection>();
        Button(root, "Cleared", "txtCleared");
        Button(root, "Cloudy", "txtCloudy");
        Button(root, "Stormy", "txtStormy");
        Button(root, "Snowy", "txtSnowy");
        Button(root, "Random", "txtRandom");
        return root;
    }

    // ---- UiTutorialControls -------------------------------------------------------------------

    static GameObject BuildTutorialControls()
    {
        GameObject root = Inspector.Gui("UiTutorialControls");
        root.AddComponent<UiTutorialControls>();
        return root;
    }

    // ---- UiGenericPopUp -----------------------------------------------------------------------

    /// <summary>The popup: title, description, one button group per type (Accept / goBack are taps).</summary>
    static GameObject BuildGenericPopUp()
    {
        GameObject root = Inspector.Gui("UiGenericPopUp");
        UIGenericPopUp popUp = root.AddComponent<UIGenericPopUp>();
        Inspector.Set(popUp, "title", Inspector.Label(root, "title"));
        Inspector.Set(popUp, "description", Inspector.Label(root, "description"));
        return root;
    }

    // ---- UiLoading ----------------------------------------------------------------------------

    /// <summary>The loading screen, with its tips (hidden until SetTips) showing one of txtTip1..5.</summary>
    static GameObject BuildLoading()
    {
        GameObject root = Inspector.Gui("UiLoading");
        UILoading loading = root.AddComponent<UILoading>();
        GameObject tips = Inspector.Child(root, "Tips");
        UiTips uiTips = tips.AddComponent<UiTips>();
        Inspector.Set(uiTips, "_textTip", CodeLabel(tips, "Tip"));
        Inspector.Set(uiTips, "_tipList", new List<string> { "txtTip1", "txtTip2", "txtTip3", "txtTip4", "txtTip5" });
        tips.SetActive(false);
        Inspector.Set(loading, "_tips", tips);
        return root;
    }
}
