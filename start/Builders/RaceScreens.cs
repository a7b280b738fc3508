// The race's screens, Resources/Ui/<name>: countdown, the HUD (UiHudQuest with the race info), the
// controls (UiJoystick), the end banner, the revive offer and the game-over screens.
using Language.Components;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class RaceScreens
{
    public static void Register()
    {
        Host.RegisterPrefab("Ui/UiCountDown", BuildCountDown);
        Host.RegisterPrefab("Ui/UiHudQuest", BuildHud);
        Host.RegisterPrefab("Ui/UiJoystick", BuildJoystick);
        Host.RegisterPrefab("Ui/UiFinishGame", BuildFinishGame);
        Host.RegisterPrefab("Ui/UiRevive", BuildRevive);
        Host.RegisterPrefab("Ui/UiGameOver", () => BuildGameOver("UiGameOver"));
        Host.RegisterPrefab("Ui/UiGameOverMultiplayer", () => BuildGameOver("UiGameOverMultiplayer"));
    }

    // ---- helpers ------------------------------------------------------------------------------

    /// <summary>A Text with a StringLanguageSettings on an id, or with none when the code gives it one.</summary>
    static StringLanguageSettings LangLabel(GameObject parent, string name, string languageId)
    {
        Text text = Inspector.Label(parent, name, languageId);
        StringLanguageSettings settings = text.GetComponent<StringLanguageSettings>();
        return settings != null ? settings : text.gameObject.AddComponent<StringLanguageSettings>();
    }

    /// <summary>A button object, with its caption when it has one (its onClick is the console's tap).</summary>
    static GameObject Button(GameObject parent, string name, string languageId)
    {
        GameObject button = Inspector.Child<Image>(parent, name).gameObject;
        if (languageId != null)
        {
            Inspector.Label(button, "Text", languageId);
        }
        return button;
    }

    // ---- countdown ----------------------------------------------------------------------------

    /// <summary>The start lights (Game drives setCount 3, 2, 1, 0); all off until the count reaches them.</summary>
    static GameObject BuildCountDown()
    {
        GameObject root = Inspector.Gui("UiCountDown");
        UiCountDown countDown = root.AddComponent<UiCountDown>();
        Inspector.Set(countDown, "_bg", Inspector.Child<Image>(root, "Background").gameObject);
        Inspector.Set(countDown, "_red", Inspector.Child<Image>(root, "Red").gameObject);
        Inspector.Set(countDown, "_yellow", Inspector.Child<Image>(root, "Yellow").gameObject);
        Inspector.Set(countDown, "_green", Inspector.Child<Image>(root, "Green").gameObject);
        return root;
    }

    // ---- HUD ----------------------------------------------------------------------------------

    /// <summary>
    /// The race HUD Game opens as "UiHudQuest": the quest panels (hidden until a quest is known),
    /// the pause button (`tap UiHudQuest.pressPause`), and the race info: speed, rev counter, nitro,
    /// km, clock, score, the notices (high speed, opposite lane, overtakes, checkpoint, drunk
    /// driver), the progress bar to the next checkpoint and the rival's panel (races only).
    /// </summary>
    static GameObject BuildHud()
    {
        GameObject root = Inspector.Gui("UiHudQuest");
        UiHudQuest quests = root.AddComponent<UiHudQuest>();
        GameObject endsIn = Inspector.Child(root, "EndsIn");
        Inspector.Set(quests, "_endsInContainer", endsIn);
        Inspector.Set(quests, "_endsInText", Inspector.Label(endsIn, "Text"));
        Inspector.Set(quests, "_endsInIcon", Inspector.Child<Image>(endsIn, "Icon"));
        GameObject completed = Inspector.Child(root, "Completed");
        Inspector.Set(quests, "_completedContainer", completed);
        Inspector.Set(quests, "_completedText", Inspector.Label(completed, "Text"));
        Inspector.Set(quests, "_completedIcon", Inspector.Child<Image>(completed, "Icon"));
        Button(root, "Pause", null);

        GameObject infoObject = Inspector.Child(root, "IngameInfo");
        UiIngameInfo info = infoObject.AddComponent<UiIngameInfo>();
        Inspector.Set(info, "_velocityText", Inspector.Label(infoObject, "Speed"));
        Inspector.Set(info, "_distanceText", Inspector.Label(infoObject, "Km"));
        Inspector.Set(info, "_timerText", Inspector.Label(Panel(info, "_timerContainer", "Timer"), "Time"));
        Inspector.Set(info, "_scoreText", Inspector.Label(Panel(info, "_scoreContainer", "Score"), "Points"));
        Inspector.Set(info, "_highSpeedTimeText", Inspector.Label(Panel(info, "_highSpeedContainer", "HighSpeed"), "Seconds"));
        Inspector.Set(info, "_OppositeTimeText", Inspector.Label(Panel(info, "_oppositeContainer", "Opposite"), "Seconds"));
        Inspector.Set(info, "_overtakesCountText", Inspector.Label(Panel(info, "_overtakesContainer", "Overtakes"), "Count"));
        // The checkpoint notice says "checkpoint n" through txtAchievements1.
        Inspector.Set(info, "_checkpointText", LangLabel(Panel(info, "_checkpointContainer", "Checkpoint"), "Text", null).GetComponent<Text>());
        Panel(info, "_drunkDriverContainer", "DrunkDriver");
        Inspector.Set(info, "_tacometro", Inspector.Child<Image>(infoObject, "Tachometer"));
        Inspector.Set(info, "_nitroLevel", Inspector.Child<Image>(infoObject, "Nitro"));
        GameObject recharge = Inspector.Child(infoObject, "NitroRecharge");
        Inspector.Set(info, "_nitroRecargaObject", recharge);
        Inspector.Set(info, "_nitroRecarga", LangLabel(recharge, "Text", null));
        Inspector.Set(info, "_enemyFlag", Inspector.Child<Image>(infoObject, "EnemyFlag").gameObject);
        Inspector.Set(info, "_enemyInfo", BuildEnemyInfo(infoObject));

        ProgressBar progress = Inspector.Child<ProgressBar>(infoObject, "ProgressBar");
        Inspector.Set(progress, "_line", Inspector.Child<Image>(progress.gameObject, "Line").gameObject);
        GameObject start = Inspector.Child(progress.gameObject, "Start");
        start.transform.localPosition = new Vector3(-200f, 0f, 0f);
        GameObject end = Inspector.Child(progress.gameObject, "End");
        end.transform.localPosition = new Vector3(200f, 0f, 0f);
        Inspector.Set(progress, "_inicio", start);
        Inspector.Set(progress, "_fin", end);
        Inspector.Set(progress, "_arrow", Inspector.Child<Image>(progress.gameObject, "Arrow").gameObject);
        Inspector.Set(progress, "_arrowIA", Inspector.Child<Image>(progress.gameObject, "ArrowRival").gameObject);
        return root;
    }

    /// <summary>A notice panel of the race info, set on its field, and hidden until the info shows it.</summary>
    static GameObject Panel(UiIngameInfo info, string field, string name)
    {
        GameObject panel = Inspector.Child(info.gameObject, name);
        Inspector.Set(info, field, panel);
        return panel;
    }

    /// <summary>
    /// The rival's label over its bike: name and flag, close up and far off. It starts hidden:
    /// UiIngameInfo shows it only in a race against a rival on the road.
    /// </summary>
    static GameObject BuildEnemyInfo(GameObject parent)
    {
        GameObject go = Inspector.Child(parent, "EnemyInfo");
        EnemyInfo enemy = go.AddComponent<EnemyInfo>();
        Inspector.Set(enemy, "_flagsFolder", "Flags");
        Inspector.Set(enemy, "_viewDistance", 150f);
        Inspector.Set(enemy, "_scaleDistance", 20f);
        GameObject detailed = Inspector.Child(go, "Detailed");
        Inspector.Set(enemy, "_detailedView", detailed);
        Inspector.Set(enemy, "_flag", Inspector.Child<Image>(detailed, "Flag"));
        Inspector.Set(enemy, "_name", Inspector.Label(detailed, "Name"));
        GameObject basic = Inspector.Child(go, "Basic");
        Inspector.Set(enemy, "_basicView", basic);
        Inspector.Set(enemy, "_distantPos", Inspector.Child<Image>(basic, "Flag"));
        Inspector.Set(enemy, "_flagProgressBar", Inspector.Child<Image>(go, "ProgressFlag"));
        go.SetActive(false);
        return go;
    }

    // ---- controls -----------------------------------------------------------------------------

    /// <summary>
    /// The controls, as "UiJoystick": the tilt layout (Input1) or the touch buttons (Input2), the
    /// chosen one shown. Touch buttons are taps: `tap UiJoystik.pressThrottle true`, pressBrake,
    /// pressLeft, pressRight, pressNitro, pressCamera, pressPause; keys and axes work as well.
    /// </summary>
    static GameObject BuildJoystick()
    {
        GameObject root = Inspector.Gui("UiJoystick");
        UiJoystik joystick = root.AddComponent<UiJoystik>();
        root.AddComponent<UiTestIngame>();
        GameObject tilt = Inspector.Child(root, "Input1");
        Button(tilt, "Throttle", null);
        Button(tilt, "Brake", null);
        Button(tilt, "Nitro", null);
        GameObject buttons = Inspector.Child(root, "Input2");
        Button(buttons, "Throttle", null);
        Button(buttons, "Brake", null);
        Button(buttons, "Left", null);
        Button(buttons, "Right", null);
        Button(buttons, "Nitro", null);
        Inspector.Set(joystick, "Input1", tilt);
        Inspector.Set(joystick, "Input2", buttons);
        Inspector.Set(joystick, "_glowThrottle", Inspector.Child<Image>(root, "GlowThrottle"));
        Inspector.Set(joystick, "_glowBrake", Inspector.Child<Image>(root, "GlowBrake"));
        Button(root, "Camera", null);
        Button(root, "Pause", null);
        return root;
    }

    // ---- end of a game ------------------------------------------------------------------------

    /// <summary>The end banner: wrecked (with the broken glass), time is up, or the race result.</summary>
    static GameObject BuildFinishGame()
    {
        GameObject root = Inspector.Gui("UiFinishGame");
        UiFinishGame finish = root.AddComponent<UiFinishGame>();
        Inspector.Set(finish, "_text", LangLabel(root, "Message", null));
        GameObject glass = Inspector.Child<Image>(root, "BrokenGlass").gameObject;
        glass.SetActive(false);
        Inspector.Set(finish, "_glass", glass);
        Image glow = Inspector.Child<Image>(root, "Glow");
        glow.gameObject.SetActive(false);
        Inspector.Set(finish, "_glow", glow);
        return root;
    }

    /// <summary>
    /// The revive offer: the distance left to the checkpoint, the bonus kept, and three ways on:
    /// a life (`tap UiRevive.GoReviveLives`), a video (GoReviveVideo), a pack of lives
    /// (GoBuyReviveLives), or no (`tap UiRevive.Close`, also when the timer runs out).
    /// </summary>
    static GameObject BuildRevive()
    {
        GameObject root = Inspector.Gui("UiRevive");
        UiRevive revive = root.AddComponent<UiRevive>();
        Inspector.Set(revive, "_distance", Inspector.Label(root, "Distance"));
        Inspector.Set(revive, "_reviveBonus", LangLabel(root, "Bonus", "txtReviveBonus"));
        Inspector.Set(revive, "_imageTimer", Inspector.Child<Image>(root, "Timer"));

        GameObject lives = Button(root, "ReviveLives", null);
        Inspector.Set(revive, "_ReviveLivesButton", lives);
        Inspector.Set(revive, "_reviveCost", LangLabel(lives, "Text", "txtUseRevives"));
        Inspector.Set(revive, "_VideoButton", Button(root, "ReviveVideo", "txtWatchRewarded"));
        GameObject buy = Button(root, "BuyLives", "txtRevivesItem");
        Inspector.Set(revive, "_BuyLivesButton", buy);
        Inspector.Set(revive, "_revivePackQuantity", LangLabel(buy, "Quantity", "txtQuantityPackLives"));
        Inspector.Set(revive, "_txtRevivesPrice", Inspector.Label(buy, "Price"));
        Button(root, "Close", null);
        return root;
    }

    /// <summary>
    /// The game-over screen (also "UiGameOverMultiplayer" after a ghost or challenge race): score,
    /// record, coins and the rows they come from; restart (`tap UiGameOver.goRestart`), menu
    /// (goMainMenu), double reward by video (goDoubleReward), the coin multiplier (goMultiplicadorCoins).
    /// </summary>
    static GameObject BuildGameOver(string name)
    {
        GameObject root = Inspector.Gui(name);
        root.AddComponent<Animator>();
        UiGameOver over = root.AddComponent<UiGameOver>();
        Inspector.Set(over, "LabelGameOver", Inspector.Label(root, "Title"));
        Inspector.Set(over, "LabelScore", Inspector.Label(root, "Score"));
        Inspector.Set(over, "LabelMoney", Inspector.Label(root, "Coins"));
        Inspector.Set(over, "txtRecord", Inspector.Label(root, "Record"));

        Row(over, "_distanceObject", "Distance", "InfoLabelDistance", "MoneyLabelDistance");
        Row(over, "_oppositeDistanceObject", "Opposite", "InfoLabelOppositeDistance", "MoneyLabelOppositeDistance");
        Row(over, null, "HighSpeed", "InfoLabelHighSpeedTime", "MoneyLabelHighSpeedTime");
        Row(over, null, "Overtakes", "InfoLabelOverTakes", "MoneyLabelOverTakes");
        GameObject checkpoints = Row(over, "_winRaceObject", "Checkpoints", "InfoLabelCheckpoints", "MoneyLabelCheckpoints");
        Inspector.Set(over, "LabelCheckPoint", Inspector.Label(checkpoints, "Caption"));
        Row(over, "_weatherObject", "Weather", "InfoLabelWeather", "MoneyLabelWeather");
        GameObject bestTime = Inspector.Child(root, "BestTime");
        Inspector.Set(over, "_bestTimeObject", bestTime);
        Inspector.Set(over, "txtBestTimeValue", Inspector.Label(bestTime, "Value"));
        GameObject time = Inspector.Child(root, "Time");
        Inspector.Set(over, "_timeObject", time);
        Inspector.Set(over, "txtTimeValue", Inspector.Label(time, "Value"));

        GameObject footer = Inspector.Child(root, "Footer");
        Inspector.Set(over, "_footerButtons", footer);
        GameObject restart = Button(footer, "Restart", null);
        Inspector.Set(over, "_btnRestart", restart);
        Inspector.Set(over, "_textBtnRestart", LangLabel(restart, "Text", "txtRestart"));
        Button(footer, "Menu", null);
        GameObject doubleReward = Button(root, "DoubleReward", null);
        Inspector.Set(over, "_btnDoubleReward", doubleReward);
        Inspector.Set(over, "_textBtnReward", LangLabel(doubleReward, "Text", null));
        GameObject multiplier = Button(root, "MultiplicadorCoins", null);
        Inspector.Set(over, "_btnMultiplicadorCoins", multiplier);
        Inspector.Set(over, "_textBtnMultiplicadorCoins", LangLabel(multiplier, "Text", null));
        Inspector.Set(over, "_imgMultiplicadorCoins", Inspector.Child<Image>(root, "MultiplicadorCoinsOwned").gameObject);
        Inspector.Set(over, "_btnRemoveAds", Button(root, "RemoveAds", "txtRemoveAds"));
        return root;
    }

    /// <summary>A row of the score table: its value and the coins it paid, under a holder the code may switch.</summary>
    static GameObject Row(UiGameOver over, string holderField, string name, string infoField, string moneyField)
    {
        GameObject row = Inspector.Child(over.gameObject, name);
        if (holderField != null)
        {
            Inspector.Set(over, holderField, row);
        }
        Inspector.Set(over, infoField, Inspector.Label(row, "Value"));
        Inspector.Set(over, moneyField, Inspector.Label(row, "Coins"));
        return row;
    }
}
