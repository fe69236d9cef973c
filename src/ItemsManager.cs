using UnityEngine;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

/// <summary>
/// This class represents the manager for the Player's shop, equipments and cards.
/// It has the API to import data from the JSON of Items so any time a player
/// gets an item he receives the proper ammount of card points.
/// This class also exposes functions to return a player's items.
/// </summary>
public class ItemsManager : MonoBehaviour {
    private enum DataIndex {
        TITLE,
        ASSET_NAME,
        KEY,
        UNLOCK_REQUIRMENT,
        POWER,
        SPEED,
        SIZE,
        JUMP
    }

    public static ItemsManager itemsManager;

    private JObject jsonData; // Stores the JSON data from all the Items.

	private const int FIRST_DATA_INDEX = 4; // Index to access JSON data
	private const int ITEMS_PER_CATEGORY = 14; // Amount of Items have the same category

	[SerializeField] private float[] dropRates;

	[SerializeField] private TextAsset itemsDataSource;

	// Number of items that the pack will give
	public int packableItemsCount { get { return dropRates.Length; } }

	/// <summary>
	// Returns the ItemsManager singleton
	/// </summary>
	public static ItemsManager GetManager() { return itemsManager; }

    /// <summary>
    /// Returns the drop rate of the all items in the packs
	/// <return> float array of the tier drop rates </return>
    /// </summary>
    public float[] GetDropRates() {
		return dropRates;
	}

	/// <summary>
	/// Takes an Item object and fills in its fields with attributes gotten from the JSON data file.
	/// </summary>
	/// <param name="item"> Object that the function does the job on </param>
	public void GetItemInfo(Item item) {
		// Attributes to insert into the item
		int[] attributes = new int[4];

		// Gets the index of the object by iterating all of the itemsData JSON file.
		int itemIndex = GetItemIndex(item);
		if (itemIndex == -1) {
			Debug.LogWarning(item.assetName + " was not found in '" + itemsDataSource.name + "' source file");
			return;
		}

		// Gets the attributes to construc the item
		attributes[0] = int.Parse(jsonData["Items"][itemIndex]["Power"].ToString());
		attributes[1] = int.Parse(jsonData["Items"][itemIndex]["Speed"].ToString());
		attributes[2] = int.Parse(jsonData["Items"][itemIndex]["Size"].ToString());
		attributes[3] = int.Parse(jsonData["Items"][itemIndex]["Jump"].ToString());
		item.attributes = attributes;
		item.gearTier = int.Parse(jsonData["Items"][itemIndex]["Tier"].ToString());
		item.maxCards = int.Parse(jsonData["Items"][itemIndex]["Unlock card req"].ToString());
		item.key = jsonData["Items"][itemIndex]["Name_Key"].ToString();
		
		// Finds the category the item pertains to
 		if (itemIndex < (ITEMS_PER_CATEGORY * 3) - 4) {
			item.category = (Customizable)(itemIndex/ITEMS_PER_CATEGORY);
		} else {
			item.category = (Customizable)((itemIndex + 4)/ITEMS_PER_CATEGORY);
		}
		item.PrintInfo();
	}

	/// <summary>
	/// Gets an item based on its tier & category
	/// </summary>
	/// <returns> A new Item Object from the JSON file </returns>
	public Item GetItem(Customizable category, int tier) {
		int itemIndex = 0; // index of the json file, not on the JSON tag
		int categoryItemsAmount = (category == Customizable.FACE)? 10 : ITEMS_PER_CATEGORY; // Faces have different amount of sets
		// Gets the first item of that category
 		if (category <= Customizable.FACE) {
			itemIndex += ITEMS_PER_CATEGORY * (int)category;
		} else {
			itemIndex += (ITEMS_PER_CATEGORY * (int)category) - 4;
		}

		for (int i = itemIndex; i < categoryItemsAmount + itemIndex; i++) {
			if ((int)jsonData["Items"][i]["Tier"] == tier) {
				return new Item(jsonData["Items"][i]["asset name"].ToString());
			} 
		}

		Debug.LogWarning(string.Format("Category: {0}, tier:{1} not found", category, tier));
		return null;
    }

	/// <summary>
	/// Gets the index of te JSON objeect regarding the passed in Item asset name.
	/// </summary>
	/// <returns> If found, the index. Otherwise returns -1 </returns>
	private int GetItemIndex(Item item) {
		int i = 0;

		foreach (var obj in jsonData["Items"]) {
			JToken currObj = jsonData["Items"][i];

			if (currObj["asset name"] != null && item.assetName.EndsWith(currObj["asset name"].ToString())) {
				return i;
			}
			i++;
		}

		return -1; // Invalid object / error
	}

	// Called when the object is initialized
	private void Awake() {
		if (itemsManager != null)
			return;
		Load();
	}

	// Loads the JSON Data to the variable
	private void Load() {

        // Sums the chances to represent it cummulatively
        float prev = 0;
        for (int i = 0; i < dropRates.Length; i ++) {
            dropRates[i] += prev;
            prev = dropRates[i];
        }
		itemsManager = this;
		jsonData = JObject.Parse(itemsDataSource.text);
		Debug.Log(jsonData["Items"]);
		List<int> itemsMaxCard = new List<int>();

		foreach (var item in jsonData["Items"]) {
			itemsMaxCard.Add(int.Parse(item["Unlock card req"].ToString()));
		}

		PlayerData.GetData().maxItems = itemsMaxCard.ToArray();
		Debug.Log(itemsMaxCard.Count + " == " + PlayerData.GetData().ownedItems.Length + " ");
	}
}
