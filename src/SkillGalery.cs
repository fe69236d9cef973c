/*
 * Lets the player pick abilities into a fixed row of picked slots from a gallery in which slot i
 * shows AbilityName i. OnEnable rebuilds the gallery from the inventory counts, clears the picked
 * row and replays the saved selection. Each select or deselect writes the picked row back through
 * SaveChanges. Once the row is full, unpicked gallery slots stop responding until something is
 * deselected.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillGalery : MonoBehaviour
{
    [SerializeField] private SkillSlot[] slots;
    [SerializeField] public Sprite[] skillsSprites;
    [SerializeField] private SkillSlot[] pickedSlots;

    private void Start() {
        for (int i = 0; i < slots.Length; i++) {
            slots[i].SetListeners(this);
        }
    }

    private void OnEnable() {
        var data = PlayerData.GetData();

        for(int i = 0; i < slots.Length; i++) {
            // slots, skillsSprites and abilitiesInventory are indexed in parallel by the
            // AbilityName value.
            slots[i].Init((AbilityName)i, skillsSprites[i], data.abilitiesInventory[i]);
        }

        foreach (var item in pickedSlots) {
            item.ClearSlot();
        }

        foreach(var ability in PlayerData.GetData().selectedAbilities) {
            // BLANK entries select nothing; the other abilities fill the first empty picked slots
            // in order.
            if(ability != (int)AbilityName.BLANK) {
                SelectAbility((AbilityName)ability);
            }
        }
    }

    public void SetSlot(SkillSlot slot, AbilityName abilityName) {
        slot.Init(abilityName, skillsSprites[(int)abilityName], PlayerData.GetData().abilitiesInventory[(int)abilityName]);
    }

    public void SelectAbility(AbilityName abilityName) {
        var emptySlot = GetEmptySlot();
        var slot = slots[(int)abilityName];
        // With the row full, the click does nothing.
        if(emptySlot == null) {
            return;
        }
        emptySlot.ShowSlot(slot);
        slot.TogglePicked(true);
        // This pick filled the last empty slot, so lock the rest of the gallery.
        if (GetEmptySlot() == null) {
            SetSlotsInteractable(false);
        }
        SaveChanges();
    }

    public void SaveChanges() {
        var data = PlayerData.GetData();
        // One entry per saved ability slot, with -1 for an empty picked slot; pickedSlots must be
        // at least this long.
        int[] abilities = new int[data.selectedAbilities.Length];
        for (int i = 0; i < abilities.Length; i++) {
            abilities[i] = pickedSlots[i].IsEmpty() ? -1 : (int)pickedSlots[i].abilityName;
            Debug.Log("Saving " + pickedSlots[i].abilityName);
        }
        data.SaveAbilities(abilities);
    }

    private void SetSlotsInteractable(bool interactable) {
        if(interactable) {
            foreach (var slot in slots) {
                // Slots with a count of 0 are not re-enabled.
                if (!slot.IsLocked()) {
                    slot.SetInteractable(true);
                }
            }
        } else {
            foreach (var slot in slots) {
                // Locked slots and slots that are already picked are left as they are.
                if (slot.IsLocked() || slot.IsPicked()) {
                    continue;
                }
                slot.SetInteractable(false);
            }
        }
    }

    public void DeselectAbility(AbilityName abilityName) {
        foreach (var slot in pickedSlots) {
            if(slot.abilityName == abilityName) {
                slot.ClearSlot();
                slot.SetInteractable(true);
            }
        }
        SetSlotsInteractable(true);
        SaveChanges();
    }

    public void DeselectAbility(int idx) {
        DeselectAbility(pickedSlots[idx].abilityName);
        SoundBoard.PlaySoundEffect(SoundEffect.CANCEL_BUTTON);
        foreach(var slot in slots) {
            // ClearSlot only hides the content, so the picked slot still carries the ability name
            // used to find the matching gallery slot.
            if(slot.abilityName == pickedSlots[idx].abilityName) {
                slot.TogglePicked(false);
            }
        }
    }

    public SkillSlot GetEmptySlot() {
        foreach (var slot in pickedSlots) {
            if (slot.IsEmpty()) {
                return slot;
            }
        }
        return null;
    }

    public Sprite GetSkillCard(AbilityName abilityName) {
        return skillsSprites[(int)abilityName];
    }
}
