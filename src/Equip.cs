/// <summary>
/// Holds five item slots indexed by Customizable value. The array constructor, the copy constructor
/// and SetItem stamp each non-null item's category with its slot, so the item in slot 3 gets
/// (Customizable)3. The array constructor keeps the caller's array itself, while the copy
/// constructor builds new Items from the asset names and attributes. GetStats adds the first four
/// attribute values of every non-null item: attributes {1,2,3,4} and {2,0,1,0} give {3,2,4,4}.
/// footbalerName reads the FACE slot's asset name. ToString joins the asset names with commas,
/// writing "null" for each empty slot and leaving a trailing comma.
/// </summary>
public class Equip
{
    public Item[] items { get; }
    public Equip(Item[] items)
    {
        this.items = items;
        for (int i = 0; i < items.Length; i++)
        {
            if (this.items[i] != null) this.items[i].category = (Customizable)i;
        }
    }
    public Equip()
    {
        items = new Item[5];
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null) items[i].category = (Customizable)i;
        }
    }

    public string footbalerName
    {
        get
        {
            return items[(int)Customizable.FACE].assetName;
        }
    }

    public Equip(Item[] items, bool copy)
    {
        this.items = new Item[5];
        for (int i = 0; i < this.items.Length; i++)
        {
            if (items[i] != null)
            {
                this.items[i] = new Item(items[i].assetName);
                this.items[i].category = (Customizable)i;
                this.items[i].attributes = items[i].attributes;
            }
        }
    }

    public bool HasItem(Customizable itemCategory)
    {
        return items[((int)itemCategory)] != null;
    }

    public void SetItem(Customizable itemCategory, Item item)
    {
        items[(int)itemCategory] = item;
        if(item != null) items[(int)itemCategory].category = itemCategory;
    }

    public Item GetItem(Customizable itemCategory)
    {
        return items[((int)itemCategory)];
    }

    public override string ToString()
    {
        string text = "";
        foreach (Item item in items)
        {
            if(item == null)
            {
                text += "null,";
            }
            else
            {
                text += item.assetName + ",";
            }
        }
        return text;
    }

    public int[] GetStats()
    {
        var stats = new int[4];
        foreach (Item item in items)
        {
            if(item != null)
            {
                for (int i = 0; i < stats.Length; i++)
                {
                    stats[i] += item.attributes[i];
                }
            }
        }


        return stats;
    }
}
