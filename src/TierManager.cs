/*
 * Finds which tier a number falls into. Tier i runs from the previous threshold (0 for the first)
 * up to but not including thresholds[i]. E.g. with thresholds 10, 20, 30, the number 15 gives 1,
 * and any number that reaches the last index gives 2.
 */
using UnityEngine;

public class TierManager
{
    public static int GetTier(float[] tresholds, int number)
    {
        int safetyLock = 0;

        var output = "";
        foreach (var tier in tresholds)
        {
            output += "," + tier;
        }

        Debug.Log("Tiers: " + output + string.Format( "   Number: {0}", number));

        var min = 0;
        for (int i = 0; i < tresholds.Length; i++)
        {
            if (i == tresholds.Length - 1)
            {
                Debug.Log("Return max tiers," + i);
                return i;
            }

            if (number >= min && number < tresholds[i])
            {
                Debug.Log(string.Format("Number {0} fournd in treshold {1} and  {2}, Tier is {3}", number, min, tresholds[i], i));
                return i;
            }
            min = (int) tresholds[i];

            safetyLock++;
            // Only reachable with 52 or more thresholds and no earlier match, and it then returns
            // 0.
            if (safetyLock > 50)
            {
                Debug.Log(safetyLock + " < safetyLock");
                return 0;
            }
        }

        Debug.LogError("Number was smaller than the first tier");
        // An empty threshold array ends here.
        return -1;
    }
}
