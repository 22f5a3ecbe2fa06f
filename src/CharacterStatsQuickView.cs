/*
 * Shows a compact summary of the loaded character, with name, hit points, armor classes, CMD,
 * alignment, race, token sprite and a health bar, read straight from the CharacterStats reference
 * every frame once OnCharacterLoaded has supplied it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterStatsQuickView : MonoBehaviour
{
    private CharacterStats characterStats;
    [SerializeField] private TextMeshProUGUI unitName = null;
    [SerializeField] private TextMeshProUGUI hpText = null;
    [SerializeField] private TextMeshProUGUI acText = null;
    [SerializeField] private TextMeshProUGUI touchACText = null;
    [SerializeField] private TextMeshProUGUI flatFootedAcText = null;
    [SerializeField] private TextMeshProUGUI cmdText = null;
    [SerializeField] private TextMeshProUGUI aligmentText = null;
    [SerializeField] private TextMeshProUGUI typeText = null;
    [SerializeField] private Image tokenSprite = null;
    [SerializeField] private Slider healthbar = null;

    private void Awake()
    {
        // Subscribes in Awake so it is listening before CharacterStats raises the event from
        // Start.
        GameEventManager.OnCharacterLoaded += GetCharacterStats;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing to show until a character has been loaded.
        if (characterStats == null) return;

        tokenSprite.sprite = characterStats.sprite;
        unitName.text = characterStats.characterName;
        // Plain concatenation, e.g. hp 12 and maxHp 30 show as 12 / 30.
        hpText.text = characterStats.hp + " / " + characterStats.maxHp;
        acText.text = characterStats.ac.ToString();
        touchACText.text = characterStats.touchAc.ToString();
        flatFootedAcText.text = characterStats.flatFootedAc.ToString();
        cmdText.text = characterStats.CMD.ToString();
        aligmentText.text = characterStats.aligment;
        typeText.text = characterStats.race;

        // maxValue is set first so the slider, which clamps value to its range, does not cut hp to
        // the old maximum.
        healthbar.maxValue = characterStats.maxHp;
        healthbar.value = characterStats.hp;
    }

    private void GetCharacterStats(CharacterStats characterStats)
    {
        this.characterStats = characterStats;
    }

    private void OnDestroy()
    {
        GameEventManager.OnCharacterLoaded -= GetCharacterStats;
    }
}
