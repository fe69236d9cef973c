// The menu's wardrobe, shop and pack-opening screens: WardrobeScreen with its character, stats,
// category tabs and the 66 item tiles; ShopScreen with its categories and packs in rows of 4;
// PackManager with the pack, its cards and the gear and skill card art.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The names of the skill card sprites, in AbilityName order (the abilitiesInventory index).
    /// </summary>
    public static string[] SkillCards()
    {
        // Enum.GetNames gives the names in order of their values; the filter drops BLANK and keeps
        // the rest in that order, and the same strings serve as the sprite names asked for in
        // BuildPackOpening.
        return Enum.GetNames(typeof(AbilityName)).Where(n => n != "BLANK").ToArray();
    }

    static Sprite[] PackSprites(string suffix)
    {
        // One sprite per PackType, in the order Enum.GetNames gives, so index k holds the art of
        // the k-th PackType name; the name HATS with the suffix " pack top" asks Art for "HATS
        // pack top".
        return Enum.GetNames(typeof(PackType)).Select(n => Art.Sprite(n + suffix)).ToArray();
    }

    static partial void BuildPackOpening(MenuParts m)
    {
        GameObject screen = m.packOpening.gameObject;
        PackManager packManager = screen.AddComponent<PackManager>();
        // Both the background and the pack itself call OpenPack, so a tap on either one reaches
        // it.
        Button background = Button("PackBackground", screen, packManager.OpenPack);
        Image shine = Image("Shine", screen, "shine");
        Button packButton = Button("PackButton", screen, packManager.OpenPack);
        Image packBottom = Image("PackBottom", packButton.gameObject);
        Image packTop = Image("PackTop", packButton.gameObject);
        GameObject tapText = Text("TapText", screen, "Tap to open").gameObject;
        // Four card slots, matching itemsPerPack set to 4 below; each gets a Gear image and a
        // Count text as children and starts hidden.
        Image[] cards = new Image[4];
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i] = Image("Card" + i, screen, "card");
            Image("Gear", cards[i].gameObject);
            Text("Count", cards[i].gameObject);
            cards[i].gameObject.SetActive(false);
        }
        // Claiming goes back through screenManger.PreviousScreen; the button starts hidden.
        Button claim = Button("ClaimPrizes", screen, () => m.screenManger.PreviousScreen());
        claim.gameObject.SetActive(false);

        Set(packManager, "itemsPerPack", 4);
        Set(packManager, "packImagesTop", PackSprites(" pack top"));
        Set(packManager, "packImagesBottom", PackSprites(" pack bottom"));
        Set(packManager, "openedItems", cards);
        Set(packManager, "packImage", packButton.image);
        Set(packManager, "packTop", packTop);
        Set(packManager, "packBottom", packBottom);
        Set(packManager, "packButton", packButton);
        Set(packManager, "claimPrizes", claim);
        Set(packManager, "backgroundListener", background);
        Set(packManager, "tapText", tapText);
        packManager.itemsManager = m.itemsManager;
        // Gear sprites follow Art.Items() order, the same order BuildWardrobe uses for the tiles
        // and their spritesToShow, so one index names the same item on both screens.
        packManager.gearSprites = Art.Items().Select(i => Art.Sprite(i.asset)).ToArray();
        packManager.skillCardsSprites = Art.Sprites(SkillCards());
        packManager.shine = shine.gameObject;
        packManager.screenManger = m.screenManger;
        // BuildWardrobe and BuildShop both read m.packManager, so BuildPackOpening has to run
        // before them.
        m.packManager = packManager;
    }

    static partial void BuildWardrobe(MenuParts m)
    {
        GameObject screen = m.wardrobe.gameObject;
        WardrobeScreen wardrobe = m.wardrobeScreen;

        // The base made the character, the stats panel and the item name that Init reads.
        wardrobe.SelectButton = Button("EquipButton", screen, wardrobe.SelectEquip);
        wardrobe.deselectButton = Button("TakeOffButton", screen, wardrobe.DeselectSelected);
        wardrobe.shopButton = Button("WardrobeShopButton", screen);
        wardrobe.shopButton.gameObject.AddComponent<ScreenSwitcher>().followingScreen = m.shop;
        // The equip, take-off and shop buttons all start hidden.
        foreach (Button b in new[] { wardrobe.SelectButton, wardrobe.deselectButton, wardrobe.shopButton })
            b.gameObject.SetActive(false);

        StatsPanel stats = wardrobe.statsPanel;
        List<StatsBar> bars = new List<StatsBar>();
        // Four bars in the order Power, Speed, Size, Jump, and StatsPanel gets them in that order
        // through statsBars. Each bar has three sliders (normal, green, red) plus its current
        // value and an increment text that starts at "0".
        foreach (string stat in new[] { "Power", "Speed", "Size", "Jump" })
        {
            StatsBar bar = UI<StatsBar>(stat + "Bar", stats.gameObject);
            Text("Label", bar.gameObject, stat);
            Set(bar, "normal", Slider("Normal", bar.gameObject));
            Set(bar, "green", Slider("Green", bar.gameObject));
            Set(bar, "red", Slider("Red", bar.gameObject));
            Set(bar, "currValueText", Text("Value", bar.gameObject));
            Set(bar, "incrementText", Text("Increment", bar.gameObject, "0"));
            bars.Add(bar);
        }
        Set(stats, "statsBars", bars.ToArray());
        Set(stats, "maxValue", 30);

        // The tabs and their lists, each a scroll view (list / Viewport / Content / tiles).
        CategorySelector selector = UI<CategorySelector>("Categories", screen);
        // This order has to match the Customizable values. Tiles go into contents[(int)category],
        // and contents[i] belongs to categories[i], so an item whose category value is 2 lands in
        // the Face list, and a value of 5 or more would index past the array.
        string[] categories = { "Hat", "Clothing", "Face", "Glasses", "Shoe" };
        Button[] tabs = categories.Select(c => Button(c + "Tab", selector.gameObject)).ToArray();
        ScrollRect[] lists = new ScrollRect[categories.Length];
        GameObject[] contents = new GameObject[categories.Length];
        for (int i = 0; i < categories.Length; i++)
        {
            lists[i] = UI<ScrollRect>(categories[i] + "List", selector.gameObject);
            contents[i] = Panel("Content", Panel("Viewport", lists[i].gameObject));
            // Only the first list, Hat, is shown at the start.
            lists[i].gameObject.SetActive(i == 0);
        }
        Set(selector, "buttons", tabs);
        // Each tab's selected sprite is named after its category, in tab order: "Hat" asks for
        // "HatTab selected".
        Set(selector, "selectedSprites", Art.Sprites(categories.Select(c => c + "Tab selected").ToArray()));
        Set(selector, "categories", lists);
        Set(selector, "wardrobeScreen", wardrobe);

        // A new player owns the items that need no cards.
        List<(string asset, Customizable category, int cards)> items = Art.Items();
        // tiles[i] and spritesToShow[i] both come from items[i], so the loader's two arrays stay
        // index-aligned.
        CategoryItem[] tiles = new CategoryItem[items.Count];
        for (int i = 0; i < items.Count; i++)
        {
            GameObject tile = Image(items[i].asset, contents[(int)items[i].category], "item slot").gameObject;
            tile.AddComponent<Button>();
            CategoryItem item = tile.AddComponent<CategoryItem>();
            item.shownItem = Image("Item", tile);
            // The selected, tint and lock overlays start hidden and are handed to the item below
            // in that order.
            GameObject[] overlays = { Image("Selected", tile, "selected").gameObject, Image("Tint", tile, "tint").gameObject, Image("Lock", tile, "lock").gameObject };
            foreach (GameObject overlay in overlays)
                overlay.SetActive(false);
            Set(item, "selectedOverlay", overlays[0]);
            Set(item, "tintOverlay", overlays[1]);
            Set(item, "itemLock", overlays[2]);
            Set(item, "ammountText", Text("Count", tile));
            Set(item, "wardrobeScreen", wardrobe);
            item.isUnlocked = items[i].cards == 0;
            tiles[i] = item;
        }
        CategoryLoader loader = selector.gameObject.AddComponent<CategoryLoader>();
        Set(loader, "items", tiles);
        Set(loader, "spritesToShow", items.Select(i => Art.Sprite(i.asset)).ToArray());

        // The pack screen gets the wardrobe's skinChanger as its skeleton, which is why the
        // PackManager has to exist before this runs.
        Set(m.packManager, "skeleton", wardrobe.skinChanger);
    }

    /// <summary>
    /// The shop's packs, in rows of 4 by category tab: type, price, refresh and limited time in
    /// seconds, random.
    /// </summary>
    static readonly (PackType type, int price, int refresh, int limited, bool random)[][] ShopPacks =
    {
        new[]
        {
            (PackType.RANDOM_SKILL, 0, 14400, 0, false),
            (PackType.RANDOM_GEAR, 200, 0, 0, false),
            (PackType.RANDOM_ALL, 300, 600, 3600, false),
            (PackType.SINGLE_SKILL, 50, 0, 0, false),
        },
        new[]
        {
            (PackType.HATS, 250, 300, 7200, true),
            (PackType.CLOTHING, 250, 0, 0, false),
            (PackType.FACES, 250, 0, 0, false),
            (PackType.SHOES, 250, 600, 0, true),
        },
        new[]
        {
            (PackType.SINGLE_GEAR, 0, 60, 0, false),
            (PackType.RANDOM_SKILL, 1000, 0, 0, false),
            (PackType.NONE, 0, 0, 0, false),
            (PackType.NONE, 0, 0, 0, false),
        },
    };

    static partial void BuildShop(MenuParts m)
    {
        GameObject screen = m.shop.gameObject;
        ShopScreen shop = screen.AddComponent<ShopScreen>();

        ShopCategories categories = UI<ShopCategories>("ShopCategories", screen);
        // Tabs that are not selected use this grey, at 60% of full brightness and full opacity.
        categories.inactiveColor = new Color(0.6f, 0.6f, 0.6f, 1);
        string[] tabNames = { "Offers", "GearPacks", "Cards" };
        Button[] tabs = tabNames.Select(n => Button(n + "Tab", categories.gameObject)).ToArray();
        // One panel per tab, and ShopPacks row r goes into panels[r], so ShopPacks may have at
        // most three rows.
        GameObject[] panels = tabNames.Select(n => Panel(n + "Panel", categories.gameObject, false)).ToArray();
        Set(categories, "categoriesButtons", tabs);
        Set(categories, "categoryPanels", panels);

        List<ShopItem> shopItems = new List<ShopItem>();
        for (int row = 0; row < ShopPacks.Length; row++)
            foreach ((PackType type, int price, int refresh, int limited, bool random) in ShopPacks[row])
            {
                // idx counts across all rows, not within one row. HATS, the first pack of the
                // second row, is the fifth item, so it becomes Pack4 with the button BuyPack4.
                int idx = shopItems.Count;
                ShopItem item = UI<ShopItem>("Pack" + idx, panels[row]);
                item.packType = type;
                item.price = price;
                item.refreshTime = refresh;
                item.limitedTime = limited;
                item.isRandom = random;
                item.shopScreen = shop;
                item.contentImage = Image("Content", item.gameObject);
                item.buyButton = Button("BuyPack" + idx, item.gameObject, item.SelectPack);
                item.coinIcon = Image("Coin", item.gameObject, "coin").gameObject;
                Set(item, "priceText", Text("Price", item.gameObject));
                item.freeText = Text("Free", item.gameObject, "FREE").gameObject;
                item.freeText.SetActive(false);
                item.timer = Panel("Timer", item.gameObject, false);
                Set(item, "expirationTimeText", Text("ExpiresIn", item.timer));
                item.cooldownContent = Panel("Cooldown", item.gameObject, false);
                Set(item, "cooldownText", Text("CooldownTime", item.cooldownContent));
                shopItems.Add(item);
            }

        GameObject popup = Panel("BuyPopup", screen, false);
        Set(shop, "buyPopup", popup);
        Set(shop, "popupPackPreview", Image("PopupPack", popup));
        Set(shop, "popupPriceText", Text("PopupPrice", popup));
        // The popup's name and description get a LocalizedText, so they show translated keys
        // rather than fixed text.
        Set(shop, "popupName", Text("PopupName", popup).gameObject.AddComponent<LocalizedText>());
        Set(shop, "popupDescription", Text("PopupDescription", popup).gameObject.AddComponent<LocalizedText>());
        Set(shop, "popupBuyButton", Button("PopupBuy", popup, shop.StartPackOpening));
        Set(shop, "packManager", m.packManager);
        Set(shop, "packImages", PackSprites(" pack"));
        Set(shop, "menuManager", m.menuManager);
        Set(shop, "packOpeningScreen", m.packOpening);
        // shopItems keeps ShopPacks order row by row, twelve items in all, the NONE entries
        // included.
        shop.shopItems = shopItems.ToArray();
    }
}
