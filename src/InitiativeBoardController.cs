/*
 * Runs the initiative board: one slide per unit, ordered by score as the child order under this
 * transform. The init-rolled event either updates an existing slide, matched by the unit's object
 * name, or creates a new one, and then re-sorts. NextTurn moves the front slide to the back. It
 * counts a round whenever the remembered first slide returns to the front, and announces the new
 * front unit. Unit destruction removes the matching slide, and ClearInitBoard empties the board
 * and resets the counter.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class InitiativeBoardController : MonoBehaviour
{
    [SerializeField] GameObject initSlidePrefab;
    List<GameObject> initSlides = new List<GameObject>();
    [SerializeField] TextMeshProUGUI roundCounterDisplay;

    int roundCounter = 1;

    GameObject firstTurn;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        GameEventManager.OnInitRolled += CreateInitSlide;
        GameEventManager.OnUnitDestroyed += RemoveSlide;

    }

    void CreateInitSlide(InitRoll initRoll)
    {
        // Slides take the unit object's name, so two units sharing a name share one slide.
        GameObject init = initSlides.Find(slide => slide.name == initRoll.unit.name);
        if (init != null)
        {
            // A reroll changes only the total and its text. The stored roll and bonus keep their
            // first values.
            init.GetComponent<InitiativeSlide>().initScore = initRoll.totalScore;
            init.GetComponent<InitiativeSlide>().scoreDisplay.text = initRoll.totalScore.ToString();
        }
        else
        {
            GameObject initSlide = Instantiate(initSlidePrefab, transform);

            InitiativeSlide initScript = initSlide.GetComponent<InitiativeSlide>();
            initSlide.name = initRoll.unit.name;
            initScript.unitSprite.sprite = initRoll.unitSprite;
            initScript.unitName.text = initRoll.unitName;
            initScript.scoreDisplay.text = initRoll.totalScore.ToString();
            initScript.unit = initRoll.unit;
            initScript.initRoll = initRoll.rollScore;
            initScript.initBonus = initRoll.bonusScore;
            initScript.initScore = initRoll.totalScore;
            initSlides.Add(initSlide);
        }
        SortOrder();
    }

    public void SortOrder()
    {
        // For each slide in list order, it moves that slide to every child index whose child has a
        // higher score. Example: children B(10), A(15). B moves to index 1, giving A, B, highest
        // first.
        for (int i = 0; i < initSlides.Count; i++ )
        {
            int initScore = initSlides[i].GetComponent<InitiativeSlide>().GetInitScore();
            for (int j = 0; j < initSlides.Count; j++)
            {
                // The inner loop indexes children up to the slide count, so it relies on every
                // child of this transform being a slide.
                int siblingScore = transform.GetChild(j).GetComponent<InitiativeSlide>().GetInitScore();
                if (initScore < siblingScore)
                {
                    initSlides[i].transform.SetSiblingIndex(j);
                }
            }
        }
        // Remembers the slide at the front after sorting, moved or not, so NextTurn can tell when
        // the order has wrapped around.
        firstTurn = transform.GetChild(0).gameObject;
    }

    /// <summary>
    /// Example: slides A, B, C with firstTurn A. Calls give B, C, A, then C, A, B, and the third
    /// call brings A back to the front, so the round goes to 2.
    /// </summary>
    public void NextTurn()
    {
        transform.GetChild(0).SetAsLastSibling();
        if(transform.GetChild(0).gameObject == firstTurn)
        {
            roundCounter++;
            DisplayRoundCounter();
        }
        
        // Raises the same event that a press on a slide raises, this time for the new front unit.
        GameEventManager.OnUnitClicked(transform.GetChild(0).GetComponent<InitiativeSlide>().unit);
    }

    void RemoveSlide(GameObject unit)
    {
        // Matched by object name, as in CreateInitSlide. When no slide matches, removing null
        // changes nothing and the Destroy is skipped.
        GameObject slideToDelete = initSlides.Find(slide => slide.name == unit.name);
        initSlides.Remove(slideToDelete);
        if(slideToDelete != null)
        {
            Destroy(slideToDelete);
        }
    }

    /// <summary>
    /// Destroys every slide, clears the list and shows round 1 again.
    /// </summary>
    public void ClearInitBoard()
    {
        foreach(GameObject slide in initSlides)
        {
            Destroy(slide);
        }
        initSlides.Clear();
        roundCounter = 1;
        DisplayRoundCounter();
    }

    void DisplayRoundCounter()
    {
        roundCounterDisplay.text = "Round : " + roundCounter.ToString();
    }

    void OnDestroy()
    {
        GameEventManager.OnInitRolled -= CreateInitSlide;
        GameEventManager.OnUnitDestroyed -= RemoveSlide;
    }



}
