// Blank placeholder art, named as the code expects: sprites, sound clips and the Spine character
// data with the skins from the items data and the animations the game names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Spine;
using UnityEngine;

public static class Art
{
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    static SkeletonData skeletonData;
    static List<(string asset, Customizable category, int cards)> items;
    static AudioClip[] effects;
    static AudioClip[] songs;

    public static string DataFile(string name) => Path.Combine(AppContext.BaseDirectory, "Data", name);

    public static TextAsset Text(string name)
    {
        return new TextAsset(File.ReadAllText(DataFile(name))) { name = Path.GetFileNameWithoutExtension(name) };
    }

    /// <summary>
    /// A blank sprite of the given name, one unit square unless a size is given.
    /// </summary>
    public static Sprite Sprite(string name, float width = 1, float height = 1)
    {
        if (!sprites.TryGetValue(name, out Sprite sprite))
            sprites[name] = sprite = UnityEngine.Sprite.Create(name, new Vector2(width, height));
        return sprite;
    }

    public static Sprite[] Sprites(params string[] names) => names.Select(n => Sprite(n)).ToArray();

    /// <summary>
    /// The items data: asset name, category and cards needed of each item, in file order.
    /// </summary>
    public static List<(string asset, Customizable category, int cards)> Items()
    {
        if (items != null) return items;
        int[] counts = { 14, 14, 10, 14, 14 };
        items = new List<(string, Customizable, int)>();
        foreach (JToken item in JObject.Parse(File.ReadAllText(DataFile("Items.json")))["Items"])
        {
            int category = 0, start = 0;
            while (items.Count >= start + counts[category]) start += counts[category++];
            items.Add(((string)item["asset name"], (Customizable)category, (int)item["Unlock card req"]));
        }
        return items;
    }

    public static readonly string[] SkinFolders = { "ciapky/", "cloters/", "face/", "glases/", "shoes/" };

    public static SkeletonData Character()
    {
        if (skeletonData != null) return skeletonData;
        skeletonData = new SkeletonData();
        skeletonData.Skins.Add(new Skin("default"));
        skeletonData.Skins.Add(new Skin("full_skins/full_skin_1"));
        foreach ((string asset, Customizable category, int cards) in Items())
            skeletonData.Skins.Add(new Skin(SkinFolders[(int)category] + asset));
        foreach (FieldInfo field in typeof(Animation).GetFields(BindingFlags.Public | BindingFlags.Static))
            if (field.Name != "BASE_FOLDER")
                skeletonData.AddAnimation(Animation.BASE_FOLDER + "/" + field.GetValue(null), 1.5f);
        return skeletonData;
    }

    public static AudioClip[] Effects()
    {
        return effects ??= Enum.GetNames(typeof(SoundEffect)).Select(AudioClip.Create).ToArray();
    }

    public static AudioClip[] Songs()
    {
        return songs ??= new[] { AudioClip.Create("menu music"), AudioClip.Create("ingame music") };
    }
}
