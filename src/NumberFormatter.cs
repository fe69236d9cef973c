/*
 * Rounds numbers to a multiple of five by their last digit: endings below 3 round down to the ten,
 * above 7 up to the next ten, and the rest to the five. Examples: 42 gives 40, 43 and 47 give 45,
 * and 48 gives 50.
 */
using UnityEngine;

public class NumberFormatter 
{
    public static int RoundToFive(int number)
    {
        int result = 0;

        var ending = number % 10;

        if (ending == 0)
        {
            result = number;
        }
        else if (ending < 3)
        {
            result = number - ending;
        }
        else if (ending > 7)
        {
            result = number + (10 - ending);
        }
        else {
            result = number - ending + 5;
        }

        return result;
    }

    public static int RoundToFive(float number)
    {
        float result = 0;

        // For fractional input the remainder keeps its fraction: 12.5 has ending 2.5 and gives 10,
        // and 17.5 has ending 7.5 and gives 20.
        var ending = number % 10;

        if (ending == 0)
        {
            result = number;
        }
        else if (ending < 3)
        {
            result = number - ending;
        }
        else if (ending > 7)
        {
            result = number + (10 - ending);
        }
        else
        {
            result = number - ending + 5;
        }

        return (int) result;
    }

    public static int RoundToFive(double number)
    {
        double result = 0;

        var ending = number % 10;

        if (ending == 0)
        {
            result = number;
        }
        else if (ending < 3)
        {
            result = number - ending;
        }
        else if (ending > 7)
        {
            result = number + (10 - ending);
        }
        else
        {
            result = number - ending + 5;
        }

        return (int)result;
    }
}
