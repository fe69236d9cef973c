/*
 * Holds one wardrobe item's data. The constructor stores the asset name, defaults itemName to it,
 * and passes the item to ItemsManager.GetItemInfo when a manager exists. GetItemIdx turns category
 * and gearTier into the index that CategoryItem uses in PlayerData.ownedItems.
 */
using System.Collections.Generic;
using System.Data.SqlTypes;
using Assets.SimpleLocalization;
using UnityEngine;

public class Item : IPackable
{
    public string key;
    public string assetName { get; set; }
    public string itemName { get; set; }
    public int maxCards { get; set; } = 0;
    public int gearTier { get; set; } = 0;
    public int[] attributes{ get; set; }
    public Customizable category { get; set; }

    public Item(string assetName)
    {
        this.assetName = assetName;
        attributes = new int[4];
        LoadInfo();
    }

    void LoadInfo()
    {
        var values = new List<int>();
        values.Add(15);
        values.Add(50);
        values.Add(100);
        values.Add(125);

        itemName = this.assetName;

        // Without a manager, category, gearTier and maxCards keep their default values.
        if (ItemsManager.GetManager() != null)
        {
            ItemsManager.GetManager().GetItemInfo(this);

        }
    }

    /// <summary>
    /// Returns a nonzero value from -max to max. Range(1, max + 1) gives 1 to max, and a coin flip
    /// negates it, so max 3 yields one of ±1, ±2 or ±3.
    /// </summary>
    int GetRandomIncrement(int max)
    {
        int increment = Random.Range(1, max + 1);

        int randomNegation = Random.Range(0, 2);
        if (randomNegation == 0)
        {
            increment *= -1;
        }
        return increment;
    }
    public void PrintInfo()
    {
    }


    /// <summary>
    /// Category 1 with tier 3 gives 3 + 14 = 17. Category 3 with tier 2 gives 2 + 42 - 4 = 40.
    /// </summary>
    public int GetItemIdx()
    {
        if ((int)category <= 2)
            return gearTier + 14 * (int)category;

        return gearTier + 14 * (int)category - 4;
    }

    public override string ToString()
    {
        return assetName;
    }
}
