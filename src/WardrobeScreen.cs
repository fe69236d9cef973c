/*
 * Previews outfit changes on a character while keeping the last saved outfit aside. savedEquip
 * holds the saved outfit and skinChanger holds the preview. Selecting an item changes the preview,
 * plays an inspect animation and switches between the Select, Shop and Deselect buttons.
 * ResetChanges puts the saved outfit back onto the preview. Saving goes through
 * menuManager.SaveSkin, and EquipSelected snapshots the preview as the new saved outfit.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;
using Assets.SimpleLocalization;

public class WardrobeScreen : MonoBehaviour
{
    public Button SelectButton;
    public Button shopButton;
    public Button deselectButton;
    public SkinChanger skinChanger;
    /// <summary>
    /// The saved outfit is what an item is compared against to decide which button it gets.
    /// </summary>
    public Equip savedEquip;
    
    [SerializeField] private MenuManager menuManager;
    [SerializeField] public StatsPanel statsPanel;

    public ItemsManager itemsManager { get; set; }
    public CategoryItem selectedItem { get; set; }

    [SerializeField] private TextMeshProUGUI playerNameText;

    public void Init(Equip equip) {
        // The saved and preview outfits are two separate Equip instances built from the same
        // items.
        savedEquip = new Equip(equip.items, true);
        skinChanger.Init(new Equip(equip.items, true));
        statsPanel.Init(equip);
        itemsManager = ItemsManager.GetManager();
        // The name label key comes from the hat, or from the face when no hat is saved.
        playerNameText.GetComponent<LocalizedText>().LocalizationKey =
            savedEquip.GetItem(Customizable.HAT) != null
            ? savedEquip.GetItem(Customizable.HAT).key :
            savedEquip.GetItem(Customizable.FACE).key;
    }

    public void SetChosenAssetName(Item item) {
        if (item == null) {
            playerNameText.GetComponent<LocalizedText>().LocalizationKey = "None";
            playerNameText.text = "";
            return;
        }
        playerNameText.GetComponent<LocalizedText>().LocalizationKey = item.key;
        playerNameText.text = LocalizationManager.Localize(item.key);
    }

    private void OnEnable() {
    }

    public bool IsInCurrentEquip(Item item) {
        foreach(var cItem in GetCurrentEquip().items) {
            // Items match by assetName; null entries are empty categories.
            if (cItem != null && item.assetName == cItem.assetName) {
                Debug.Log("Yes it is");
                return true;
            }
        }
        return false;
    }

    public bool IsInSavedEquip(Item item) {
        foreach(var sItem in savedEquip.items) {
            if (sItem != null && item.assetName == sItem.assetName) {
                Debug.Log(item.assetName + " == " + sItem.assetName);
                return true;
            }
        }
        return false;
    }

    public void ChangeEquip(CategoryItem categoryItem) {
        // Only one CategoryItem stays highlighted, so the previous one is deselected first.
        if (this.selectedItem != null) {
            Debug.Log("Deselect " + this.selectedItem.item.assetName);
            this.selectedItem.Deselect();
        }
        Debug.Log("xxxxxxxxxxx");
        categoryItem.SelectItem();
        this.selectedItem = categoryItem;
        Item item = categoryItem.item;
        Customizable category = skinChanger.SetItem(item);
        // Three button states: an item already saved shows only Deselect, one with fewer owned
        // cards than maxCards shows Shop, and any other shows Select. For example, 2 owned cards
        // out of 3 shows Shop.
        if (IsInSavedEquip(item)) {
            SelectButton.gameObject.SetActive(false);
            shopButton.gameObject.SetActive(false);
            // Face and shoe items get no Deselect button, because DeselectItem never removes them.
            if(item.category != Customizable.FACE && item.category != Customizable.SHOE) {
                deselectButton.gameObject.SetActive(true);
            }
            Debug.Log("Is in saved equp");
        }
        else if(PlayerData.GetData().ownedItems[item.GetItemIdx()] < item.maxCards) {
            deselectButton.gameObject.SetActive(false);
            Debug.Log(string.Format("Dont have enough cards  ownedItems{0}   maxCards:{1}", PlayerData.GetData().ownedItems[item.GetItemIdx()], item.maxCards));
            shopButton.gameObject.SetActive(true);
            SelectButton.gameObject.SetActive(false);
        } else {
            deselectButton.gameObject.SetActive(false);
            shopButton.gameObject.SetActive(false);
            SelectButton.gameObject.SetActive(true);
            Debug.Log("Shop button off, select on");
        }
        var footballer = this.skinChanger.GetEquip().footbalerName;

        statsPanel.UpdateStats(skinChanger.GetEquip());

        // The inspect animation follows the category that skinChanger.SetItem returns.
        if (category == Customizable.SHOE) {
            AnimationPlayer.PlayAnimation(skinChanger.GetSkeletonGraphic(), Animation.INSPECT_BOOT, true);
        }
        if (category == Customizable.HAT) {
            AnimationPlayer.PlayAnimation(skinChanger.GetSkeletonGraphic(), Animation.INSPECT_HAT, true);
        }
        if (category == Customizable.CLOTHING) {
            AnimationPlayer.PlayAnimation(skinChanger.GetSkeletonGraphic(), Animation.INSPECT_HAND, true);
        }
        if (category == Customizable.FACE) {
            AnimationPlayer.PlayAnimation(skinChanger.GetSkeletonGraphic(), Animation.IDLE_SHOP, true);
        }
    }

    public void DeselectItem(CategoryItem categoryItem) {
        // Face and shoe items are never removed from the preview.
        if(categoryItem.item.category == Customizable.SHOE || categoryItem.item.category == Customizable.FACE) {
            return;
        }
        Debug.Log(this.savedEquip.ToString() + " " + skinChanger.GetEquip().ToString());
        skinChanger.RemoveItem(categoryItem.item);
        this.selectedItem = null;
        Debug.Log(this.savedEquip.ToString() + " " + skinChanger.GetEquip().ToString());
        statsPanel.UpdateStats(skinChanger.GetEquip());
        shopButton.gameObject.SetActive(false);
        // Offer Select only when the saved outfit has nothing in this category.
        if(this.savedEquip.GetItem(categoryItem.item.category) == null) {
            SelectButton.gameObject.SetActive(true);
        }
        categoryItem.Deselect();
    }

    public void DeselectSelected() {
        // Needs a selected item; face and shoe items are ignored.
        if(selectedItem.item.category == Customizable.FACE || selectedItem.item.category == Customizable.SHOE) {
            return;
        }
        // Clearing the saved slot first lets DeselectItem treat the category as empty before the
        // skin is saved.
        savedEquip.SetItem(selectedItem.item.category, null);
        DeselectItem(selectedItem);
        deselectButton.gameObject.SetActive(false);
        menuManager.SaveSkin();
        SelectButton.gameObject.SetActive(false);
    }


    public void ResetChanges() {
        if(selectedItem != null) {
            // Remove the preview's extra item before the saved outfit is restored onto it.
            DeselectItem(this.selectedItem);
            this.selectedItem = null;
            Debug.Log("Deselect");
        }
        this.skinChanger.SetSkin(savedEquip);
        this.skinChanger.SetEquip(savedEquip);
        statsPanel.ResetChanges();
    }

    public Equip GetCurrentEquip() {
        return skinChanger.GetEquip();
    }

    public void SelectEquip() {
        menuManager.SaveSkin();
        deselectButton.gameObject.SetActive(true);
        SelectButton.gameObject.SetActive(false);
    }

    public void EquipSelected() {
        // Snapshot the preview as the new saved outfit and commit the stats.
        this.savedEquip = new Equip(skinChanger.GetEquip().items, true);
        statsPanel.SaveChanges();
    }
}
