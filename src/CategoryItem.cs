/*
 * Drives one wardrobe tile. At Start it builds an Item from the tile's sprite name, reads the
 * owned count from PlayerData, and sets the lock, tint, count text and selection to match. Clicks
 * are handed to WardrobeScreen.ChangeEquip. WardrobeScreen.selectedItem is the state the tiles
 * share to know which one is selected. OnEnable repeats the refresh each time the tile reappears,
 * but only after Start has created the Item.
 */
using Assets.SimpleLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CategoryItem : MonoBehaviour
{
    [SerializeField]
    WardrobeScreen wardrobeScreen;
    [SerializeField]
    GameObject selectedOverlay;
    [SerializeField]
    GameObject tintOverlay;
    Button button;
    [SerializeField]
    GameObject itemLock;
    [SerializeField]
    TextMeshProUGUI ammountText;

    PlayerData playerData;
    public Image shownItem;
    ItemStatus itemStatus;
    public bool isUnlocked = true;


    private void Start()
    {
        string spriteName;

        foreach (var skin in wardrobeScreen.skinChanger.GetSkeletonGraphic().SkeletonData.Skins)
        {
            spriteName = shownItem.sprite.name;
            if(spriteName.StartsWith("Asset"))
            {
                spriteName = spriteName.Replace('A', 'a');
            }
            if (skin.Name.EndsWith(spriteName))
            {
                break;
            }
        }

        playerData = PlayerData.GetData();
        button = this.GetComponent<Button>();
        string assetName = shownItem.sprite.name;

        // The Item is looked up by sprite name. A name starting with "Asset" has its capital A's
        // made lowercase first, so "AssetHat" becomes "assetHat".
        if(assetName.StartsWith("Asset"))
        {
            assetName = assetName.Replace('A', 'a');
        }
        item = new Item(assetName);

        // Tiles flagged isUnlocked, which is the default, get their owned count set to maxCards
        // and saved on every Start, so they show as fully collected.
        if(isUnlocked)
        {
            playerData.ownedItems[item.GetItemIdx()] = item.maxCards;
            playerData.SaveOwnedItems();
            Debug.Log(
                $"{item.assetName} should be unlocked: maxCard: {item.maxCards}");
        }

        // Clicking the tile that is already selected does nothing, not even the click sound.
        button.onClick.AddListener(delegate {
            if (wardrobeScreen.selectedItem != this)
            {
                wardrobeScreen.ChangeEquip(this);
                SoundBoard.PlaySoundEffect(SoundEffect.MENU_CLICK);
            }
            else
            {
                return;
            }
        });

        // Together the two tests mean nothing is owned while maxCards is above zero; such a tile
        // is made unavailable, and otherwise the count text is updated.
        if (playerData.ownedItems[item.GetItemIdx()] == 0 && playerData.ownedItems[item.GetItemIdx()] < item.maxCards)
        {
            SetAvailable(false);
        }
        else
        {
            var ammountOwned = playerData.ownedItems[item.GetItemIdx()];
            SetQuantity(ammountOwned, item.maxCards);
        }

        // If this item is in the current equip, the tile takes the selection. Every category
        // except FACE and SHOE also gets the deselect button, and the select button is hidden.
        if(wardrobeScreen.IsInCurrentEquip(item))
        {
            wardrobeScreen.selectedItem = this;
            SelectItem();

            if (item.category != Customizable.FACE && item.category != Customizable.SHOE)
            {
                wardrobeScreen.deselectButton.gameObject.SetActive(true);
            }
            else
            {
                wardrobeScreen.deselectButton.gameObject.SetActive(false);
            }
            wardrobeScreen.SelectButton.gameObject.SetActive(false);
            Debug.Log(item.category + " <<<");
        }
    }

    /// <summary>
    /// On the first activation OnEnable runs before Start, while item is still null, so the refresh
    /// below happens only on later re-enables.
    /// </summary>
    private void OnEnable()
    {
        if (item == null)
            return;

        // Lock and availability are reset first, so a tile that was unavailable recovers if the
        // player has gained copies since.
        SetLocked(false);
        SetAvailable(true);
        if(playerData.ownedItems[item.GetItemIdx()] == 0 && playerData.ownedItems[item.GetItemIdx()] < item.maxCards)
        {
            SetAvailable(false);
        }
        var ammountOwned = playerData.ownedItems[item.GetItemIdx()];
        SetQuantity(ammountOwned, item.maxCards);

        if (wardrobeScreen.IsInCurrentEquip(item))
        {
            // The previously selected tile is deselected first, so its overlay goes off before
            // this tile's overlay turns on.
            if (wardrobeScreen.selectedItem != null)
            {
                wardrobeScreen.selectedItem.Deselect();
                wardrobeScreen.selectedItem = this;
            }
            else
            {
                wardrobeScreen.selectedItem = this;
            }
            SelectItem();

            if(item.category != Customizable.FACE && item.category != Customizable.SHOE)
            {
                wardrobeScreen.deselectButton.gameObject.SetActive(true);
            }
            wardrobeScreen.SelectButton.gameObject.SetActive(false);
        }
        else if(selectedOverlay.activeSelf)
        {
            // A tile that is no longer in the equip but still shows its overlay is deselected.
            Deselect();
        }

        // With nothing selected, neither the deselect nor the select button applies, so both are
        // hidden.
        if (wardrobeScreen.selectedItem == null)
        {
            wardrobeScreen.deselectButton.gameObject.SetActive(false);
            wardrobeScreen.SelectButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Gear tier 0 or a full set such as 3 / 3 hides the count and the tint. A partial count such
    /// as 1 / 3 shows the tint. The text is updated either way.
    /// </summary>
    public void SetQuantity(int ammountOwned, int ammountReachable)
    {
        if (item.gearTier == 0 || ammountOwned >= ammountReachable)
        {
            ammountText.gameObject.SetActive(false);
            if(tintOverlay.gameObject.activeSelf)
            {
                tintOverlay.SetActive(false);
            }
        }
        else if(ammountOwned < ammountReachable)
        {
            tintOverlay.SetActive(true);
        }
        else if(ammountOwned == 0)
        {
            SetLocked(true);
        }
    
        ammountText.text = ammountOwned + " / " + ammountReachable;
    }
    /// <summary>
    /// Shows the overlay and pushes this tile's Item to WardrobeScreen as the chosen asset.
    /// </summary>
    public void SelectItem()
    {
        wardrobeScreen.SetChosenAssetName(item);
        selectedOverlay.gameObject.SetActive(true);
    }


    /// <summary>
    /// Passing null to SetChosenAssetName clears the screen's chosen asset.
    /// </summary>
    public void Deselect()
    {
        Debug.Log(this.gameObject.name + " Setting to deactivatyi << Under " + transform.parent.parent.parent.name);
        selectedOverlay.gameObject.SetActive(false);
        wardrobeScreen.SetChosenAssetName(null);
    }

    /// <summary>
    /// Shows the lock icon and blocks clicks without changing the image colour.
    /// </summary>
    public void SetLocked(bool locked)
    {
        ammountText.gameObject.SetActive(!locked);
        itemLock.SetActive(locked);
        button.interactable = !locked;
        itemStatus = locked ? ItemStatus.LOCKED : ItemStatus.AVAILABLE;
    }

    /// <summary>
    /// Works like SetLocked, but an unavailable tile is also tinted black, which turns the sprite
    /// into a silhouette.
    /// </summary>
    public void SetAvailable(bool available)
    {
        ammountText.gameObject.SetActive(available);
        itemLock.SetActive(!available);
        button.interactable = available;
        shownItem.color = available ? Color.white : Color.black;
        itemStatus = available ? ItemStatus.AVAILABLE : ItemStatus.UNAVAILABLE;
    }

    /// <summary>
    /// Built in Start from the sprite name. It stays null until then, which OnEnable checks.
    /// </summary>
    public Item item { get; set; }

    enum ItemStatus
    {
        AVAILABLE,
        LOCKED,
        UNAVAILABLE
    }
}
