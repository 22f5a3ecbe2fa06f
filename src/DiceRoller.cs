/*
 * Static dice helpers built on Unity's Random. Its integer Range excludes the upper bound, hence
 * 21 for a d20 and diceFaces + 1 for the others.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DiceRoller
{

    public static int RollD20()
    {
        return Random.Range(1, 21);
    }

    /// <summary>
    /// A diceAmount of zero or less returns an empty list.
    /// </summary>
    public static List<int> Rolls(int diceAmount, int diceFaces)
    {
        List<int> output = new List<int> { };

        for (int i = 0; i < diceAmount; i++)
        {
            output.Add(Random.Range(1, diceFaces + 1));
        }
        return output;
    }
}
