// The rider screen, Resources/Ui/UiCharacterSelection: the rider scroll, price and buy/get buttons.
using UnityEngine;
using UnityEngine.UI.Extensions;

public static partial class MenuScreens
{
    static GameObject BuildCharacterSelection()
    {
        GameObject root = Inspector.Gui("UiCharacterSelection");
        // Read by animAndChangeGui ("exit" half-way) and setInTutorial (BuyAnimation trigger).
        root.AddComponent<Animator>();
        UiCharacterSelection screen = root.AddComponent<UiCharacterSelection>();

        // The rider scroll: one ButtonCharacter page per rider; a page change selects that rider.
        GameObject scroll = Inspector.Child(root, "Scroll");
        HorizontalScrollSnap snap = scroll.AddComponent<HorizontalScrollSnap>();
        Inspector.Child(scroll, "Content");
        ScrollCharacter scrollCharacter = scroll.AddComponent<ScrollCharacter>();
        Inspector.Set(scrollCharacter, "_ucs", screen);
        OnPageChanged(snap, scrollCharacter, nameof(SelectCharacter));
        Inspector.Set(screen, "_hsp", snap);

        // The rider button template (Start hides it after cloning it once per rider).
        GameObject template = Inspector.Child(root, "ButtonCharacter");
        template.AddComponent<ButtonCharacter>();
        Inspector.Set(screen, "_btnPrefab", template);

        Inspector.Set(screen, "_textCoins", Inspector.Label(root, "Coins"));
        Inspector.Set(screen, "_btnPlay", Button(root, "Play", "txtPlay"));
        Inspector.Set(screen, "_btnBack", Button(root, "Back", null));
        Inspector.Set(screen, "_btnMoto", Button(root, "Bike", "txtBike"));
        Inspector.Set(screen, "_btnStore", Button(root, "Store", "txtStore"));
        GameObject buy = Button(root, "Buy", "txtBuy");
        Inspector.Set(screen, "_btnBuy", buy);
        // The rider's price, on the buy button.
        Inspector.Set(screen, "_textPrice", Inspector.Label(buy, "Price"));
        GameObject get = Button(root, "Get", null);
        Inspector.Set(screen, "_btnGet", get);
        Inspector.Set(screen, "_txtGetDriver", LangLabel(get, "Text", "txtGetFree"));
        return root;
    }
}
