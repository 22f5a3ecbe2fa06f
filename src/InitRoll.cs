/*
 * Initiative result for one unit: d20 roll, bonus, total and display data.
 */
using UnityEngine;

public class InitRoll
{
    public GameObject unit;
    public Sprite unitSprite;
    public string unitName;

    public int rollScore;
    public int bonusScore;
    public int totalScore;
}
