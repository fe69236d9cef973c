/*
 * Holds one generated pack: the packed items and, for each slot, how many copies that slot gives,
 * plus a random cost.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pack
{
    List<IPackable> content;
    public int cardsCount { get; set; }
    public int totalItems { get; set; }
    public int[] itemCount { get; set; }
    public PackType packType { get; set; }
    public int cost { get; set; }

    public Pack(int cardsCount, int itemsCount, PackType packType)
    {
        this.cardsCount = cardsCount;
        this.totalItems = itemsCount;
        this.packType = packType;
        this.itemCount = new int[cardsCount];
        this.content = new List<IPackable>();
        // Random.Range with ints excludes 20, so the cost is a multiple of 5 from 0 to 95.
        this.cost = (Random.Range(0, 20) * 5);
    }

    public List<IPackable> GetContent()
    {
        return this.content;
    }

    /// <summary>
    /// Gives each slot one copy, then deals the rest of totalItems to random slots. For example, 3
    /// slots and 8 items start at [1,1,1] and take five random picks, ending at something like
    /// [3,2,3]. A second call adds to these counts.
    /// </summary>
    public void FinishPacking()
    {
        int sum = 0;
        for (int i = 0; i < itemCount.Length; i++)
        {
            itemCount[i] = itemCount[i] + 1;
            sum += 1;
        }
       
        for ( ; sum < totalItems; sum++)
        {
            itemCount[Random.Range(0, itemCount.Length)]++;
        }
    }

    public void AddToPack(IPackable item)
    {
        content.Add(item);
    }
}
