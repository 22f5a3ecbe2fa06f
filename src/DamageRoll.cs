/// <summary>
/// Result of one damage entry: its total, its type and its crit-multiplied damage.
/// </summary>
public class DamageRoll
{
    public int totalDamage;
    public string damageType;
    public int critDamage;
}
