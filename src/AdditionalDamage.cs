/*
 * Each call spawns one more damage-info panel under this object's parent, beside it.
 */
using UnityEngine;

public class AdditionalDamage : MonoBehaviour
{
    [SerializeField] GameObject damageInfoPrefab;

    public void AddNewDamage()
    {
        Instantiate(damageInfoPrefab, transform.parent);
    }
}
