/*
 * In Awake, assigns spritesToShow to the tiles by position. For tiles active at load, this happens
 * before each tile's Start builds its Item from the sprite name.
 */
using UnityEngine;
using UnityEngine.UI;

public class CategoryLoader : MonoBehaviour
{
    [SerializeField]
    CategoryItem[] items;

    [SerializeField]
    Sprite[] spritesToShow;

    private void Awake()
    {
        int index = 0;
        foreach (Sprite sprite in spritesToShow)
        {
            items[index].shownItem.sprite = sprite;
            index++;
        }
    }
}
