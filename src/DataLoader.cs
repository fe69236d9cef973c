/*
 * Parses a comma-separated text asset into one float array per line, optionally skipping a header
 * line. Values are read with invariant culture, so a period is the decimal separator whatever the
 * device locale.
 */
using System.Globalization;
using UnityEngine;

public class DataLoader
{
    public static float[][] LoadData(TextAsset dataTextFile, int colsCount, bool ignoreFirstRow = true)
    {
        var lines = dataTextFile.text.Split('\n');
        var rows = new float[lines.Length][];
        // Starting at -1 makes the first loop pass skip the header and puts the next line in row
        // 0.
        var i = ignoreFirstRow ? -1 : 0; //If first row is title, we need to ignore it

        foreach (var line in lines)
        {            
            if (i == -1)
            {
                i++; continue;
            }
            int j = 0;

            rows[i] = new float[colsCount];

            var collumsValues = line.Split(',');
            // A wrong column count only logs an error, and parsing of the line still goes on.
            if (collumsValues.Length != colsCount)
                Debug.LogError("Invalid number of colls");
            
            foreach (var value in collumsValues)
            {
                rows[i][j] = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                j++;
            }                
            i++;
        }       

        return rows;
    }
}
