/*
 * One ability tile, used both in the gallery and in the picked row. Its state lives in the
 * visibility of its children: hidden content means empty, an active picked overlay means picked,
 * and a count of 0 means locked, which also shows the shop overlay. Clicks on the content select
 * the tile's ability and clicks on the overlay deselect it, both through SkillGalery.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SkillSlot : MonoBehaviour
{
    public int count { get; set; }
    public AbilityName abilityName { get; set; }

    [SerializeField] private GameObject countGo;
    [SerializeField] private GameObject deselectIcon;

    [SerializeField] private Button shopButton;
    [SerializeField] private Button pickedOverlay;
    [SerializeField] private Button shadowOverlay;
    [SerializeField] private Button content;
    [SerializeField] private TextMeshProUGUI countsText;
    

    public void ClearSlot() {
        ToggleContent(false);
    }

    public bool IsEmpty() {
        return !content.gameObject.activeSelf;
    }

    public bool IsPicked() {
        return pickedOverlay.IsActive();
    }

    public bool IsLocked() {
        return count == 0;
    }

    public void ToggleContent(bool enabled) {
        content.gameObject.SetActive(enabled);
        countGo.SetActive(enabled);
        // Clearing or refilling the tile hides the deselect icon; ShowSlot turns it back on.
        if (deselectIcon.activeSelf) {
            deselectIcon.SetActive(false);

        }
    }

    public void TogglePicked(bool enabled) {
        pickedOverlay.gameObject.SetActive(enabled);
    }

    public void ToggleShop(bool enabled) {
        shadowOverlay.gameObject.SetActive(enabled);
        shopButton.gameObject.SetActive(enabled);
    }

    public void SetInteractable(bool interactable) {
        content.interactable = interactable;
    }
    
    public void ToggleCount(bool enabled) {
        countGo.SetActive(enabled);
    }

    public void SetCount(int count) {
        this.count = count;
        countGo.SetActive(true);
        countsText.text = count.ToString();
        // A count of zero shows the shop button and the shadow over the tile.
        ToggleShop(count == 0);
    }

    public void Init(AbilityName ability, Sprite sprite, int count) {
        this.content.image.sprite = sprite;
        this.abilityName = ability;
        SetCount(count);
        ToggleContent(true);
    }

    internal void SetListeners(SkillGalery skillGalery) {
        content.onClick.AddListener(delegate {
            // abilityName is read at click time, so re-initialising the slot retargets this
            // listener.
            skillGalery.SelectAbility(this.abilityName);
            SoundBoard.PlaySoundEffect(SoundEffect.MENU_CLICK);
        });
        pickedOverlay.onClick.AddListener(delegate {
            skillGalery.DeselectAbility(this.abilityName);
            SoundBoard.PlaySoundEffect(SoundEffect.CANCEL_BUTTON);
            this.TogglePicked(false);
        });
    }

    public void ShowSlot(SkillSlot slotToShow) {
        // Copies the ability, sprite and count from a gallery slot into this picked slot.
        Init(slotToShow.abilityName, slotToShow.content.image.sprite, slotToShow.count);
        deselectIcon.SetActive(true);
    }


}
