/*
 * Persists two pairs of parallel lists in PlayerPrefs: packs on refresh cooldown with the time
 * each becomes ready, and limited packs with their expiry times. The constructor rebuilds both
 * pairs from comma-joined strings. The mutators keep each id and its time at the same index, and
 * Save writes all four strings back, storing "None" for an empty list. Remaining times are whole
 * seconds measured against DateTime.Now.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopData
{
    /// <summary>
    /// claimedPacks[i] pairs with refreshTimes[i]; every add or remove touches both lists at the
    /// same index.
    /// </summary>
    private List<int> claimedPacks;
    private List<DateTime> refreshTimes;
    private List<int> limitedPacks;
    private List<DateTime> limitExpireTimes;
    private const string PACK_IDS_KEY = "packIds";
    private const string PACK_EXPIRATION_KEY = "packsExpiration";

    private const string LIMITED_PACKS_KEY = "limitedPacks";
    private const string PACK_LIMITATIONS_KEY = "packLimitations";

    /// <summary>
    /// Timestamp without an offset, written by Save and read back by DateTime.Parse in the
    /// constructor.
    /// </summary>
    private string format = "yyyy'-'MM'-'dd'T'HH':'mm':'ss";

    public ShopData() {
        string data = PlayerPrefs.GetString(PACK_IDS_KEY, "None");
        string times = PlayerPrefs.GetString(PACK_EXPIRATION_KEY);
        claimedPacks = new List<int>();
        refreshTimes = new List<DateTime>();
        // "None" is what Save stores for an empty list, and it is also the default when the key is
        // absent.
        if (!data.Equals("None")) {
            string[] packs = data.Split(',');
            string[] packTimes = times.Split(',');
            int i = 0;
            foreach (var pack in packs) {
                int id = int.Parse(pack);
                // Times are matched to ids by position, so the two stored strings must have the
                // same number of entries.
                DateTime date = DateTime.Parse(packTimes[i]);

                claimedPacks.Add(id);
                refreshTimes.Add(date);
                i++;
            }
        }

        string limitedData = PlayerPrefs.GetString(LIMITED_PACKS_KEY, "None");
        string limitedTimes = PlayerPrefs.GetString(PACK_LIMITATIONS_KEY);
        limitedPacks = new List<int>();
        limitExpireTimes = new List<DateTime>();
        if (!limitedData.Equals("None")) {
            string[] packs = limitedData.Split(',');
            string[] packTimes = limitedTimes.Split(',');
            int i = 0;
            foreach (var pack in packs) {
                int id = int.Parse(pack);
                DateTime date = DateTime.Parse(packTimes[i]);

                limitedPacks.Add(id);
                limitExpireTimes.Add(date);
                i++;
            }
        }
    }

    public void AddLimitedPack(ShopItem shopItem) {
        // Re-adding an id first drops its old entry, so each id appears once and gets a fresh
        // expiry; for example, limitedTime 3600 gives now plus one hour.
        if (limitedPacks.Contains(shopItem.itemIdx)) {
            int idx = limitedPacks.IndexOf(shopItem.itemIdx);
            limitedPacks.RemoveAt(idx);
            limitExpireTimes.RemoveAt(idx);
        }
        limitedPacks.Add(shopItem.itemIdx);
        limitExpireTimes.Add(DateTime.Now.AddSeconds(shopItem.limitedTime));
        Debug.Log(string.Format("New limited time should expire at: {0} seconds", shopItem.limitedTime));
        Save();
    }

    public void AddClaimedPack(ShopItem shopItem) {
        // A pack that is already cooling down keeps its original refresh time.
        if (claimedPacks.Contains(shopItem.itemIdx))
            return;

        claimedPacks.Add(shopItem.itemIdx);
        refreshTimes.Add(DateTime.Now.AddSeconds(shopItem.refreshTime));
        Save();
    }

    public bool IsPackRefreshing(int idx) {
        return claimedPacks.Contains(idx);
    }

    public int GetLimitedPackTime(int idx) {
        Debug.Log("Limited packs size: " + limitedPacks.Count);
        if(limitedPacks.Contains(idx)) {
            int index = limitedPacks.IndexOf(idx);        
            // A positive value means the window is still running; a negative one counts seconds
            // since expiry, so a window that expired 100 s ago gives -100.
            int timeDiff = (int)(limitExpireTimes[index] - DateTime.Now).TotalSeconds;
            Debug.Log("CONTAINS !!!! , Remaining Secs: " + timeDiff);
            return timeDiff;
        }
        Debug.LogWarning("Item idx not in records: " + idx);
        // -999 marks an id that has no limited record; callers test for it explicitly.
        return -999;
    }

    public void RemoveLimitedPack(int idx) {
        // This method does not call Save, so the removal reaches PlayerPrefs only with the next
        // Save.
        int index = limitedPacks.IndexOf(idx);
        if (limitedPacks.Contains(idx)) {
            limitExpireTimes.RemoveAt(index);
            limitedPacks.RemoveAt(index);
        }
    }

    public int GetRefreshingTime(int idx) {
        for (int i = 0; i < claimedPacks.Count; i++) {
            if (claimedPacks[i] == idx) {
                return (int)(refreshTimes[i] - DateTime.Now).TotalSeconds;
            }
        }
        // Unknown ids report 0 remaining seconds.
        return 0;
    }

    public void RemoveClaimedPack(int idx) {
        for (int i = 0; i < claimedPacks.Count; i++) {
            if (claimedPacks[i] == idx) {
                claimedPacks.RemoveAt(i);
                refreshTimes.RemoveAt(i);
                Save();
                return;
            }
        }
        
    }

    public void Save() {
        string claimedPackIds = string.Join(",", claimedPacks.Select(x => x.ToString()).ToArray());
        string claimedPackTimes = string.Join(",", refreshTimes.Select(x => x.ToString(format)).ToArray());

        string limitedPackIds = string.Join(",", limitedPacks.Select(x => x.ToString()).ToArray());
        string limitedPackTimes = string.Join(",", limitExpireTimes.Select(x => x.ToString(format)).ToArray());

        // Joining an empty list gives "", which int.Parse in the constructor cannot read, so the
        // "None" marker is written instead.
        if(claimedPacks.Count == 0) {
            claimedPackIds = "None";
            claimedPackTimes = "None";
        }

        if(limitedPacks.Count == 0) {
            limitedPackIds = "None";
            limitedPackTimes = "None";
        }
        PlayerPrefs.SetString(PACK_IDS_KEY, claimedPackIds);
        PlayerPrefs.SetString(PACK_EXPIRATION_KEY, claimedPackTimes);


        PlayerPrefs.SetString(LIMITED_PACKS_KEY, limitedPackIds);
        PlayerPrefs.SetString(PACK_LIMITATIONS_KEY, limitedPackTimes);
    }

    private void Update() {
        
    }

}
