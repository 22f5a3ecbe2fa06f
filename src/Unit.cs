/*
 * Per-instance state of a placed unit: current hp and temporary bonuses on top of its Token, plus
 * click handling. Each click raises OnUnitClicked, and a second click within half a second also
 * raises OnUnitDoubleClicked. When OnUnitSelected is raised, the unit shows its children only if
 * it is the unit selected.
 */
using UnityEngine;

public class Unit : MonoBehaviour
{
    public int hp;
    public int bonusAC;
    public int bonusAtk;
    public int bonusDmg;
    public int bonusFort;
    public int bonusReflex;
    public int bonusWill;
    public Token token;

    private float clicked = 0;
    private float clickTime = 0;
    private float clickDelay = 0.5f;

    private void Start()
    {
        GameEventManager.OnUnitSelected += ShowUnitOptions;
        // hp starts full, so token must be set before Start runs; CreateNewUnit sets it right
        // after instantiating.
        hp = token.GetMaxHP();
    }

    private void Update()
    {
        // Clears the click count once the delay has passed, so a slow second click counts as a new
        // first click.
        if (Time.time - clickTime > clickDelay)
            clicked = 0;
    }

    private void OnMouseDown()
    {
        GameEventManager.OnUnitClicked(gameObject);

        clicked++;
        if (clicked == 1) clickTime = Time.time;
        if (clicked > 1 && Time.time - clickTime < clickDelay)
        {
            clicked = 0;
            clickTime = 0;
            GameEventManager.OnUnitDoubleClicked(gameObject);
        }
    }

    public void SetTokenScriptable(Token token)
    {
        this.token = token;
        gameObject.GetComponent<SpriteRenderer>().sprite = token.GetTokenSprite();
    }

    public void ShowUnitOptions(GameObject unit)
    {
        // A null selection fails this test on every unit, so each unit hides its children.
        if (this.gameObject == unit)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    private void OnDestroy()
    {
        GameEventManager.OnUnitSelected -= ShowUnitOptions;
    }
}
