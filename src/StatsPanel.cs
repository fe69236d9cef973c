/*
 * Drives one StatsBar per PlayerStats value, indexed by the enum's number, to preview and commit
 * stats from an Equip. Init zeroes the bars, previews the equip's stats and commits them;
 * UpdateStats later shows another equip's stats as an uncommitted preview.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class StatsPanel : MonoBehaviour
{
    [SerializeField] StatsBar[] statsBars;
    [SerializeField] int maxValue;

    public void ModifyStat(PlayerStats stat, int ammount)
    {
        statsBars[(int)stat].ModifyStat(ammount);
    }

    void Start()
    {

    }

    public void Init(Equip equip)
    {
        foreach (var item in statsBars)
        {
            item.Init(0, maxValue);
        }
        UpdateStats(equip);
        SaveChanges();
    }

    public void ResetChanges()
    {
        foreach (var item in statsBars)
        {
            item.RevertChanges();
        }
    }

    public void ModifyRandomStat()
    {
        ResetChanges();
        // Range(1, 3) gives 1 or 2, made negative half the time, and the stat index runs 0 to 3,
        // so at least four bars are needed.
        int ammount = UnityEngine.Random.Range(1, 3);
        if (UnityEngine.Random.Range(0, 2) == 1)
            ammount *= -1;
        PlayerStats stat = (PlayerStats)UnityEngine.Random.Range(0, 4);
        ModifyStat(stat, statsBars[(int)stat].savedValue + ammount);

    }

    public void ModifyStats(int[] stats)
    {
        for (int i = 0; i < statsBars.Length; i++)
        {
            statsBars[i].ModifyStat(stats[i]);
        }
    }

    internal void UpdateStats(Equip equip)
    {
        ResetChanges();
        var stats = equip.GetStats();
        ModifyStats(stats);
    }

    public void SaveChanges()
    {
        foreach (var item in statsBars)
        {
            item.ApplyChanges();
        }
    }
}
