/*
 * Sets up and runs tutorial phases, and stores whether the menu and gameplay tutorials are done as
 * PlayerPrefs flags. Either Init links the phases in array order, each to the one after it, so
 * finishing a phase can start the next. StartTutorial then begins at startingTutorialIdx.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class TutorialManager : MonoBehaviour
{
    public int startingTutorialIdx;

    [SerializeField]
    GameObject overlay;

    [SerializeField]
    public TutorialPhase[] tutorialPhases;

    [SerializeField]
    TextMeshProUGUI descriptionText;

    [SerializeField]
    TextMeshProUGUI tapToContinue;

    [SerializeField]
    GameObject tapObject;

    [Header("Skip Tutorials")]
    public bool skipGameplay;
    public bool skipMenu;

    GameManager gameManager;

    const string GAMEPLAY_KEY = "gameplayTut";
    const string MENU_KEY = "menuTut";

    private void Awake()
    {
        // Skipping only stores the part as completed, so IsCompleted and the splash screen treat
        // it as done.
        if(skipGameplay)
            CompleteTutorial(TutorialPart.GAMEPLAY);
        if (skipMenu)
            CompleteTutorial(TutorialPart.MENU);
    }

    public void Init(GameManager gameManager)
    {
        this.gameManager = gameManager;

        gameManager.ROUND_TIME = 540;

        gameManager.GameStart();

        InitPhases();
    }

    public void Init(MenuManager menuManager)
    {
        InitPhases();
    }

    public void ActivatePhase(int phase)
    {
        if (!IsCompleted(TutorialPart.MENU))
        {
            // Phases open only while the menu tutorial is unfinished, and only half a second after
            // the request.
            LeanTween.delayedCall(0.5f, () =>
            {
                tutorialPhases[phase].ActivateTutorial();
            });
        }
    }

    private void InitPhases()
    {
        var i = 0;
        foreach (var tutorialPhase in tutorialPhases)
        {
            // The last phase gets no next phase, so the chain ends there.
            var nextPhase = i + 1 < tutorialPhases.Length ? tutorialPhases[i + 1] : null;

            // The tap object has to be assigned before Init, because Init attaches the press
            // handler to each clickToCancel object.
            if (tutorialPhase.clickToContinue)
                tutorialPhase.SetTapToContinue(tapObject);
            	
            tutorialPhase.Init(overlay, nextPhase, descriptionText);
            i++;
        }
    }

    public void StartTutorial()
    {
        tutorialPhases[startingTutorialIdx].ActivateTutorial();
    }

    public void SetTutorialText(bool visible)
    {
        // Shows or hides the text's parent, so the panel around the text goes with it.
        descriptionText.transform.parent.gameObject.SetActive(visible);
    }

    public bool IsCompleted(TutorialPart tutorialPart)
    {
        if (tutorialPart == TutorialPart.MENU)
            return PlayerPrefs.GetInt(MENU_KEY, 0) == 1;
        if (tutorialPart == TutorialPart.GAMEPLAY)
            return PlayerPrefs.GetInt(GAMEPLAY_KEY, 0) == 1;
        return false;
    }

    public void CompleteTutorial(TutorialPart tutorialPart)
    {
        if (tutorialPart == TutorialPart.MENU)
            PlayerPrefs.SetInt(MENU_KEY,1);
        if (tutorialPart == TutorialPart.GAMEPLAY)
            PlayerPrefs.SetInt(GAMEPLAY_KEY, 1);
    }
}
