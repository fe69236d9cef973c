/*
 * Runs the wardrobe tab bar. Each button is paired by index with a selected sprite and a category
 * scroll view. Clicking a button swaps the sprites and shows only that button's category, and
 * switching to a category that isn't already shown resets unsaved wardrobe changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CategorySelector : MonoBehaviour
{
    [SerializeField]
    Button[] buttons;
    [SerializeField]
    Sprite[] selectedSprites;
    [SerializeField]
    Sprite[] originalSprites;

    [SerializeField]
    CategoryItem[] items;

    [SerializeField]
    ScrollRect[] categories;

    [SerializeField]
    WardrobeScreen wardrobeScreen;

    private void Start()
    {
        // The serialized items array is replaced by the CategoryItem tiles found under this
        // object.
        items = GetComponentsInChildren<CategoryItem>();
        originalSprites = new Sprite[buttons.Length];

        int index = 0;
        foreach(var b in buttons)
        {
            originalSprites[index] = b.image.sprite;

            // Each iteration's b is a fresh variable, so each listener passes its own button.
            b.onClick.AddListener(delegate {
                SelectButton(b);
                Debug.Log("ssss");
            });
            index++;
        }
        // Opens the first tab at startup.
        SelectButton(buttons[0]);
    }


    public void SelectButton(Button button)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if(buttons[i] == button)
            {
                buttons[i].image.sprite = selectedSprites[i];
                SelectCategory(i);
            }
            else
            {
                buttons[i].image.sprite = originalSprites[i];
            }
        }
    }

    public void SelectCategory(int categoryIdx)
    {
        // Re-selecting the tab that is already open keeps pending changes; only an actual switch
        // calls ResetChanges.
        if (!categories[categoryIdx].gameObject.activeSelf)
        {
            wardrobeScreen.ResetChanges();
        }
        SoundBoard.PlaySoundEffect(SoundEffect.BOOKMAKR_CLICK);
        for(int i =0;i< categories.Length; i++)
        {
            // Null entries in categories are skipped.
            if (categories[i] != null)
            {
                if (i == categoryIdx)
                    categories[i].gameObject.SetActive(true);
                else
                    categories[i].gameObject.SetActive(false);
            }
        }
    }

}
