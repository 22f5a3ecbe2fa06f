using UnityEngine;

/// <summary>
/// Adds a damage entry as a child of this object.
/// </summary>
public class PlayerAttack : MonoBehaviour
{
    [SerializeField] private GameObject playerDamagePrefab;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //Damage
    public void NewDamage()
    {
        Instantiate(playerDamagePrefab, this.transform);
    }
}
