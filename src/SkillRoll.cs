/*
 * Result of a saving throw or skill roll: sprite, name and total.
 */
using UnityEngine;

public class SkillRoll
{
    public Sprite unitSprite;
    public string skillName;
    public int rollTotal;
}
