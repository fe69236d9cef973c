/*
 * Tabs between shop category panels: Start wires each button to SelectCategory with its own index
 * and then opens category 0. Selecting hides the previous panel, greys its button and slides it
 * back down, then shows the new panel, whitens its button and raises it with a tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCategories : MonoBehaviour
{
    /// <summary>
    /// -1 means nothing is chosen yet, so the first selection skips tearing down a previous
    /// category.
    /// </summary>
    private int chosenCategory = -1;
    public float moveDistance = 25;
    public float animationTime = 1;

    [SerializeField] private Button[] categoriesButtons;
    [SerializeField] private GameObject[] categoryPanels;
    public Color inactiveColor;

    private void Start() {
        for (int i = 0; i < categoriesButtons.Length; i++) {
            // Copy the loop variable so that each listener keeps its own index.
            int idx = i;
            categoriesButtons[idx].onClick.AddListener(delegate { SelectCategory(idx); });
        }
        SelectCategory(0);
    }

    private void Update() {

    }

    public void SelectCategory(int category) {
        // Re-selecting the open category returns here, so no sound plays and no tween restarts.
        if(category == chosenCategory) {
            return;
        }
        if(chosenCategory != -1) {
            categoryPanels[chosenCategory].SetActive(false);
            Button lastChosenButton = categoriesButtons[chosenCategory];
            // Cancel any running tween so it cannot fight the slide down.
            if (lastChosenButton.gameObject.LeanIsTweening()) {
                LeanTween.cancel(lastChosenButton.gameObject);
            }
            lastChosenButton.image.color = inactiveColor;
            SlideDown(chosenCategory);         
        }
        categoryPanels[category].SetActive(true);
        SoundBoard.PlaySoundEffect(SoundEffect.BOOKMAKR_CLICK);
        chosenCategory = category;
        categoriesButtons[category].image.color = Color.white;
        
        SlideUp(category);  
    }

    public void SlideUp(int category) {
        categoriesButtons[category].transform.LeanMoveLocalY(moveDistance, animationTime).setEaseOutCirc();
    }

    public void SlideDown(int category) {
        categoriesButtons[category].transform.LeanMoveLocalY(0, animationTime).setEaseOutCirc();
    }
}
