// The garage screen, Resources/Ui/UiMotoSelection: the bike scroll, level bars, paint swatches and price boxes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static partial class MenuScreens
{
    /// <summary>Paint swatches under the colour picker: as many as the bikes' paint lists hold at most.</summary>
    const int PaintSwatches = 8;

    static GameObject BuildMotoSelection()
    {
        GameObject root = Inspector.Gui("UiMotoSelection");
        // Read by animAndChangeGui ("exit" half-way) and setInTutorial (BuyAnimation, CharacterSelection triggers).
        root.AddComponent<Animator>();
        UiMotoSelection screen = root.AddComponent<UiMotoSelection>();
        // Found by GetComponent on the screen: the price boxes of the bike, its upgrades and paint.
        UiMoto_UpgradesCoins prices = root.AddComponent<UiMoto_UpgradesCoins>();

        // The bike scroll: one ButtonMoto page per bike; a page change selects that bike.
        GameObject scroll = Inspector.Child(root, "Scroll");
        HorizontalScrollSnap snap = scroll.AddComponent<HorizontalScrollSnap>();
        Inspector.Child(scroll, "Content");
        ScrollMoto scrollMoto = scroll.AddComponent<ScrollMoto>();
        Inspector.Set(scrollMoto, "_ums", screen);
        OnPageChanged(snap, scrollMoto, nameof(SelectMoto));
        Inspector.Set(screen, "_hsp", snap);

        // The bike button template (Start hides it after cloning it once per bike).
        GameObject template = Inspector.Child(root, "ButtonMoto");
        template.AddComponent<ButtonMoto>();
        Inspector.Set(screen, "_btnPrefab", template);

        Inspector.Set(screen, "_textCoins", Inspector.Label(root, "Coins"));
        Inspector.Set(screen, "_btnPlay", Button(root, "Play", "txtPlay"));
        Inspector.Set(screen, "_btnBack", Button(root, "Back", null));
        Inspector.Set(screen, "_btnStore", Button(root, "Store", "txtStore"));
        Inspector.Set(screen, "_btnCharacter", Button(root, "Character", "txtCharacter"));
        GameObject buy = Button(root, "Buy", "txtBuy");
        Inspector.Set(screen, "_btnBuy", buy);
        GameObject get = Button(root, "Get", null);
        Inspector.Set(screen, "_btnGet", get);
        Inspector.Set(screen, "_txtGetBike", LangLabel(get, "Text", "txtGetFree"));

        // The bike's price, shown while it is not owned.
        GameObject bikePrice = Inspector.Child(root, "BikePrice");
        Inspector.Set(prices, "_ContainerBike", bikePrice);
        Inspector.Set(prices, "_textBike", Inspector.Label(bikePrice, "Text"));

        // The four level bars, each with its upgrade's price box (goBuyUpgradeSpeed... are taps).
        Inspector.Set(screen, "_levelSpeed", LevelBarWithPrice(root, "LevelSpeed", prices, "_ContainerEngine", "_textEngine"));
        Inspector.Set(screen, "_levelHandling", LevelBarWithPrice(root, "LevelHandling", prices, "_ContainerHandling", "_textHandling"));
        Inspector.Set(screen, "_levelBrake", LevelBarWithPrice(root, "LevelBrake", prices, "_ContainerBrake", "_textBrake"));
        Inspector.Set(screen, "_levelNitro", LevelBarWithPrice(root, "LevelNitro", prices, "_ContainerNitro", "_textNitro"));

        Inspector.Set(screen, "_uiMotoColors", MotoColors(root, prices));
        return root;
    }

    /// <summary>A level bar (its text shows the stat out of 10) with the price box of the next upgrade.</summary>
    static LevelBar LevelBarWithPrice(GameObject parent, string name, UiMoto_UpgradesCoins prices, string container, string text)
    {
        LevelBar bar = Inspector.Child<LevelBar>(parent, name);
        Inspector.Set(bar, "_text", LangLabel(bar.gameObject, "Text", "txtLevel"));
        GameObject box = Inspector.Child(bar.gameObject, "UpgradePrice");
        Inspector.Set(prices, container, box);
        Inspector.Set(prices, text, Inspector.Label(box, "Text"));
        return bar;
    }

    /// <summary>
    /// The colour picker (under the screen: it finds the screen with GetComponentInParent): the swatches,
    /// and the paint's buy button and price, shown while another colour than the bike's is previewed.
    /// </summary>
    static UiMotoColors MotoColors(GameObject parent, UiMoto_UpgradesCoins prices)
    {
        UiMotoColors colors = Inspector.Child<UiMotoColors>(parent, "Colors");
        GameObject picker = colors.gameObject;
        List<ButtonColor> swatches = new List<ButtonColor>();
        for (int i = 0; i < PaintSwatches; i++)
        {
            // ButtonColor tints the Image beside it; the swatches sit in one row, told apart by x.
            GameObject swatch = Inspector.Child<Image>(picker, "Color" + i).gameObject;
            swatch.transform.localPosition = new Vector3(i * 60f, 0f, 0f);
            swatches.Add(swatch.AddComponent<ButtonColor>());
        }
        Inspector.Set(colors, "_buttons", swatches);
        Inspector.Set(colors, "_btnBuy", Button(picker, "BuyPaint", "txtBuy"));
        GameObject price = Inspector.Child(picker, "PaintPrice");
        Inspector.Set(colors, "_txtPrice", price);
        GameObject box = Inspector.Child(price, "Container");
        Inspector.Set(prices, "_ContainerPaint", box);
        Inspector.Set(prices, "_textPaint", Inspector.Label(box, "Text"));
        return colors;
    }
}
