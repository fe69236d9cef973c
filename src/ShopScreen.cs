/*
 * Runs the pack shop. Each enable reloads the shop data and reinitialises every item with its pack
 * image and a random price. Selecting an item fills the buy popup. StartPackOpening pays for the
 * selected pack, updates its availability and progress counters, and hands the pack to the pack
 * opening screen.
 */
using Assets.SimpleLocalization;
using System.Collections.Generic;
using System.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject buyPopup;
    [SerializeField]
    private Image popupPackPreview;
    [SerializeField]
    private TextMeshProUGUI popupPriceText;
    [SerializeField]
    private LocalizedText popupDescription;
    [SerializeField]
    private LocalizedText popupName;

    [SerializeField]
    private Button popupBuyButton;
    [SerializeField]
    private PackManager packManager;

    public ShopData shopData { get; set; }

    private ShopItem selectedShopItem;
    [SerializeField]
    public ShopItem[] shopItems;
    [SerializeField]
    private Sprite[] packImages;
    [SerializeField]
    private MenuManager menuManager;
    [SerializeField]
    private MenuScreen packOpeningScreen;

    private List<PackType> savedPacks;


    void Update()
    {
        // T gives item 2 an expiry five seconds ahead. R makes item 1 unavailable for its refresh
        // time and records it as claimed.
        if (Input.GetKeyDown(KeyCode.T))
        {
            shopItems[2].AddExpirationTime(System.DateTime.Now.AddSeconds(5));
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            shopItems[1].MakeUnavailable(shopItems[1].refreshTime);
            shopData.AddClaimedPack(shopItems[1]);
        }
    }

    void Start()
    {
        shopData = PlayerData.GetData().GetShopData();

        savedPacks = new List<PackType>();
        Debug.Log("ShopScreen");

        foreach (var item in shopItems)
        {
            savedPacks.Add(item.packType);
        }

    }

    void OnEnable()
    {
        int itemIdx = 0;
        shopData = PlayerData.GetData().GetShopData();
        foreach (var item in shopItems)
        {
            // Integer Random.Range(5, 12) yields 5 to 11, so prices run from 500 to 1100 in steps
            // of 100 and change on every enable.
            item.Init(GetPackImage(item.packType), Random.Range(5, 12) * 100, itemIdx);
            itemIdx++;
        }
    }

    public void SelectPack(ShopItem shopItem)
    {
        selectedShopItem = shopItem;
        popupPackPreview.sprite = shopItem.shownSprite;
        popupPriceText.text = shopItem.price.ToString();
        popupName.LocalizationKey = "Pack_" + (int)shopItem.packType;
        popupDescription.LocalizationKey = "Pack_" + (int)shopItem.packType + "_desc";

        int playerCoins = PlayerData.GetData().coins;

        // Buying is enabled only when the price does not exceed the coins held at selection time.
        popupBuyButton.interactable = shopItem.price <= playerCoins;

    }

    public void OpenBuyPopup()
    {
        buyPopup.SetActive(true);
    }

    public void CloseBuyPopup()
    {
        buyPopup.SetActive(false);
    }

    public void StartPackOpening()
    {
        PlayerData playerData = PlayerData.GetData();
        shopData = playerData.GetShopData();
        Debug.Log("StartOpening");
        // Limited-time packs are removed by item index. Packs with a refresh time are made
        // unavailable for that time and recorded as claimed.
        if (selectedShopItem.limitedTime > 0)
        {
            shopData.RemoveLimitedPack(selectedShopItem.itemIdx);
        }
        if (selectedShopItem.refreshTime > 0)
        {
            selectedShopItem.MakeUnavailable(selectedShopItem.refreshTime);
            shopData.AddClaimedPack(selectedShopItem);
        }

        PackType packType = selectedShopItem.packType;

        // Skill packs count toward the skill-pack mission and achievement. Single skill and single
        // gear packs count toward neither, and every other type counts as a card pack.
        if (packType == PackType.RANDOM_SKILL || packType == PackType.RANDOM_SKILL)
        {
            playerData.AddMissionProgress(MissionType.BUY_SKILLPACK, 1);
            playerData.AddAchievementProgress(AchievementType.BOUGHT_SKILL, 1);
        }
        else if (packType != PackType.SINGLE_SKILL && packType != PackType.SINGLE_GEAR)
        {
            playerData.AddMissionProgress(MissionType.BUY_CARDPACK, 1);
            playerData.AddAchievementProgress(AchievementType.BOUGHT_GEAR, 1);
        }
        Debug.Log("StartOpening2");

        // The price is removed by adding a negative amount of coins through MenuManager.
        menuManager.AddCoins(-selectedShopItem.price);

        packManager.PreparePack(selectedShopItem.packType);

        ScreenManger.SwitchScreen(packOpeningScreen);

    }

    public Sprite GetPackImage(PackType packType)
    {
        // Images are indexed by the enum's integer value, so packImages must follow the PackType
        // order.
        return packImages[(int)packType];
    }
}
