/*
 * Builds Spine skins for a character from equipment, on a UI SkeletonGraphic or a SkeletonMecanim
 * as isUI selects. Init collects the skeleton's skins, sorted by name, into a gallery and leaves
 * out two fixed names. All index math assumes this gallery holds consecutive category blocks sized
 * by itemsCount, in the order of the Customizable values. Equipment changes go into curr_equip and
 * then through SetSkin, which merges one skin per equipped category into a fresh custom skin. Init
 * or InitRandom must run first, because only they create the gallery and curr_equip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Spine;
using Spine.Unity;

public class SkinChanger : MonoBehaviour
{
    [SerializeField]
    bool isUI;
    [SerializeField]
    SkeletonMecanim skeletonAnimation;
    [SerializeField]
    SkeletonGraphic skeletonGraphics;

    List<Skin> skinGalery;
    /// <summary>
    /// Number of skins in each category block of the gallery, indexed by the category's integer
    /// value. The blocks total 66 skins.
    /// </summary>
    int[] itemsCount = new int[5] { 14, 14, 10, 14, 14 };

    Equip curr_equip;

    public void Init(Equip initEquip)
    {
        skinGalery = new List<Skin>();

        curr_equip = initEquip;

        // Sorting by name is what groups the skins into category blocks, so gallery indexes depend
        // on the skin names.
        foreach (var skin in (isUI ? skeletonGraphics.Skeleton.Data.Skins : skeletonAnimation.skeleton.Data.Skins).OrderBy(element => element.Name))
        {
            if (skin.Name != "default" && skin.Name != "full_skins/full_skin_1")
            {
                skinGalery.Add(skin);
            }
        }

        SetSkin(curr_equip);
    }

    public void InitRandom()
    {
        skinGalery = new List<Skin>();
        curr_equip = new Equip();
        

        foreach (var skin in (isUI ? skeletonGraphics.Skeleton.Data.Skins : skeletonAnimation.skeleton.Data.Skins).OrderBy(element => element.Name))
        {
            if (skin.Name != "default" && skin.Name != "full_skins/full_skin_1")
            {
                skinGalery.Add(skin);
            }
        }

        curr_equip.SetItem(Customizable.FACE, new Item(GetRandomItem(Customizable.FACE).ToString()));
        curr_equip.SetItem(Customizable.SHOE, new Item(GetRandomItem(Customizable.SHOE).ToString()));

        // Random.Range with integer bounds excludes the upper bound, so each optional slot is
        // filled with a one in two chance. Face and shoes are always set.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            curr_equip.SetItem(Customizable.HAT, new Item(GetRandomItem(Customizable.HAT).ToString()));
        }
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            curr_equip.SetItem(Customizable.GLASSES, new Item(GetRandomItem(Customizable.GLASSES).ToString()));
        }
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            curr_equip.SetItem(Customizable.CLOTHING, new Item(GetRandomItem(Customizable.CLOTHING).ToString()));
        }
        
        SetSkin(curr_equip);
    }

    public SkeletonGraphic GetSkeletonGraphic()
    {
        if (!isUI)
            return null;
        return skeletonGraphics;
    }

    public SkeletonMecanim GetSkeletonData()
    {
        if (isUI)
            return null;
        return skeletonAnimation;
    }

    public void GetRandomSkin()
    {
        // Applies a random skin from every category without touching curr_equip.
        var skeleton = isUI ? skeletonGraphics.Skeleton : skeletonAnimation.skeleton;
        Skin skin = new Skin("Custon-skin");

        skin.AddSkin(GetRandomItem(Customizable.SHOE)); // 1. Run shoes
        skin.AddSkin(GetRandomItem(Customizable.CLOTHING)); // 2. Clothing
        skin.AddSkin(GetRandomItem(Customizable.FACE)); // 3. Facial expression
        skin.AddSkin(GetRandomItem(Customizable.HAT));  //  4. Hat
        skin.AddSkin(GetRandomItem(Customizable.GLASSES)); // 5. Glasses

        skeleton.SetSkin(skin);
        // Resetting the slots to setup pose makes the new skin's attachments show right away.
        skeleton.SetSlotsToSetupPose();
    }

    public void SetSkin(Equip equip)
    {
        var skeleton = isUI ? skeletonGraphics.Skeleton : skeletonAnimation.skeleton;
        Skin newSkin = new Skin("Custom-skin");

        // Each array position is read as a category value, so equip.items must follow the
        // Customizable order.
        for (int i = 0; i < equip.items.Length; i++)
        {
            Customizable category = (Customizable)i;

            if (equip.HasItem(category))
            {
                AddSkin(newSkin, category, equip.GetItem(category));
            }
        }

        skeleton.SetSkin(newSkin);
        skeleton.SetSlotsToSetupPose();
    }

    public void SetEquip(Equip equip)
    {
        var idx = 0;
        foreach (var item in equip.items)
        {
            // Copies entries into curr_equip's existing array one position at a time instead of
            // replacing it, so curr_equip must already exist.
            curr_equip.items[idx] = item;
            idx++;
        }
    }

    private void AddSkin(Skin skin, Customizable customizable, Item item)
    {
        string defName;
        switch (customizable)
        {
            case Customizable.HAT:
                defName = "ciapky";
                break;
            case Customizable.CLOTHING:
                defName = "cloters";
                break;
            case Customizable.FACE:
                defName = "face";
                break;
            case Customizable.GLASSES:
                defName = "glases";
                break;
            case Customizable.SHOE:
                defName = "shoes";                
                break;
            default:
                defName = null;
                break;
        }

        // Item names without their category folder get it as a prefix, e.g. "x" for shoes becomes
        // "shoes/x". Names that already start with the folder are used as they are.
        string name = item.assetName.StartsWith(defName) ? item.assetName : $"{defName}/{item.assetName}";

        skin.AddSkin(GetItem(customizable, name));
    }

    public Customizable SetItem(Item item)
    {

        // idxs[0] is the category and idxs[1] the position inside its block. If no skin matches,
        // both stay 0.
        var idxs = GetItemIdx(item.assetName);

        Debug.Log("<color=red>Found ITEM</color>: " + (Customizable)idxs[0] + " idx: " + idxs[1]);

        curr_equip.SetItem((Customizable)idxs[0], item);
        
        SetSkin(curr_equip);

        return (Customizable)idxs[0];
    }

    public void RemoveItem(Item item)
    {

        // Clears the slot of the item's own category, then rebuilds the skin.
        curr_equip.SetItem(item.category, null);
        SetSkin(curr_equip);
    }


    private int[] GetItemIdx(string name)
    {
        var count = 0;

        var idxs = new int[2];
        // Names starting with a capital A are lowercased before matching.
        if (name[0] == 'A')
            name = name.ToLower();

        Debug.Log("Getting skin " + name);

        bool foundItem = false;
        
        for (int i = 0; i < skinGalery.Count; i++)
        {
            // Every skin whose name ends with the given name counts as a match, and a later match
            // overwrites an earlier one.
            if (skinGalery[i].Name.EndsWith(name))
            {
                foundItem = true;

                // Adds block sizes until the running total reaches i, then steps back one block.
                // E.g. for i = 20 the totals go 14, 28, then back to 14, giving category 1 with
                // offset 6. For i = 14, which lands exactly on a block start, the result is
                // category 1 with offset 0.
                for (int j = 0; j < itemsCount.Length + 1; j++)
                {
                    if (count < i)
                    {
                        if (j < itemsCount.Length)
                        {
                            count += itemsCount[j];
                        }
                    }
                    else
                    {
                        if (j != 0)
                            count -= itemsCount[j - 1];
                        else
                        {
                            count = itemsCount[0];
                            j = 1;
                        }
                        if (i == count + itemsCount[j - 1])
                        {
                            idxs[1] = 0;
                            idxs[0] = j;
                        }
                        else
                        {
                            idxs[1] = i - count;
                            idxs[0] = j - 1;
                        }

                        break;
                    }
                }
            }
        }

        if(!foundItem)
            Debug.LogWarning("Skin <color=yellow>>" + name + "<</color> was not found.");

        return idxs;
    }

   

    public Skin GetRandomItem(Customizable category)
    {
        int startIdx = GetItemStartIdx(category);

        // The integer upper bound is exclusive, so the pick stays inside the block. E.g. a
        // category with value 2 starts at 28 and yields 28 to 37.
        int idx = UnityEngine.Random.Range(startIdx, startIdx + itemsCount[((int)category)]);

        Debug.Log($"Item: {category.ToString()} and id: { idx}, startIdx is: { startIdx}... Skin is: { skinGalery[idx]}");

        return skinGalery[idx];
    }

    public Skin GetItem(Customizable category, int idx)
    {
        int startIdx = GetItemStartIdx(category);
        // idx counts from the start of the category's block.
        return skinGalery[startIdx + idx];
    }

    public Skin GetItem(int idx)
    {
        return skinGalery[idx];
    }

    private Skin GetItem(Customizable category, string name)
    {
        int startIdx = GetItemStartIdx(category);
        // Searches only the category's own block and returns null if no name matches exactly.
        for (int i = 0; i < itemsCount[((int)category)]; i++)
        {
            if (skinGalery[startIdx + i].Name == name)
            {
                return skinGalery[startIdx + i];
            }
        }

        return null;
    }

    private int GetItemStartIdx(Customizable category)
    {
        // Sums the sizes of all earlier blocks, e.g. value 2 gives 14 + 14 = 28.
        int count = 0;
        
        for (int i = 0; i < itemsCount.Length; i++)
        {
            if (i == ((int)category)) // is the type of item
            {
                break;
            }
            count += itemsCount[i];
        }

        return count;
    }

    public Equip GetEquip()
    {
        return curr_equip;
    }
}
