/*
 * Plays the pre-match search screen. Init fills both panels, slides the human's panel in and
 * animates the search dots, and after a random 2 to 3 s it reveals the opponent and slides that
 * panel in. When the total intro time runs out, OpenPanels slides both panels back, fades the
 * background and the versus art, hides the intro and calls GameManager.GameStart. GameManager must
 * set the names, ratings and skins before Init runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Intro : MonoBehaviour
{
    public float introTime = 3f;
    public IntroPanel homePanel;
    public IntroPanel awayPanel;
    [SerializeField] private Image vsImage;
    [SerializeField] private Image vsRibbon;
    [SerializeField] private Image backGround;
    [SerializeField] private Sprite[] skillCardSprites;
    [SerializeField] private TextMeshProUGUI searchText;
    [SerializeField] private TextMeshProUGUI dotsText;
    private GameManager gameManager;

    public void Init(GameManager gameManager, List<AbilityName> homeAbilities, List<AbilityName> awayAbilities)
    {
        homePanel.Init(gameManager.homeSkin.GetEquip(), gameManager.homePlayerRating, gameManager.homePlayerName,
            homeAbilities, skillCardSprites);
        awayPanel.Init(gameManager.awaySkin.GetEquip(), gameManager.awayPlayerRating, gameManager.awayPlayerName,
            awayAbilities, skillCardSprites);
        Debug.Log(gameManager.homePlayerName + "  <>  " + gameManager.awayPlayerName);
        this.gameManager = gameManager;
        PlayerSide humanSide = gameManager.GetHumanSide();
        PlayerSide enemySide = gameManager.GetHumanSide() == PlayerSide.HOME ? PlayerSide.AWAY : PlayerSide.HOME;

        MovePanel(humanSide);

        // For an away human, the search text is mirrored across x = 0 onto the other side.
        if (humanSide == PlayerSide.AWAY)
        {
            var vec = searchText.transform.position;
            vec.x = -vec.x;
            searchText.transform.position = vec;
        }

        StartCoroutine(UpdateSearchText());
        var randomFoundTime = UnityEngine.Random.Range(2f, 3f);
        float oponentOnScreenTime = 2f;
        LeanTween.delayedCall(randomFoundTime, () =>
        {
            searchText.text = Assets.SimpleLocalization.LocalizationManager.Localize("oponnent_found");
            Debug.LogWarning("Not localised");
            SoundBoard.PlaySoundEffect(SoundEffect.UI_ARTIFACT);
            LeanTween.delayedCall(oponentOnScreenTime, () => MovePanel(enemySide));
            // Setting enemyFound ends the dots loop at its next check.
            enemyFound = true;
            StopCoroutine(UpdateSearchText());
            dotsText.gameObject.SetActive(false);
        });
        // The total is the base time plus both delays; for example, 3 + 2.5 + 2 = 7.5 s before
        // OpenPanels runs.
        introTime += randomFoundTime + oponentOnScreenTime;
        LeanTween.delayedCall(introTime, OpenPanels);
    }

    private bool enemyFound;

    /// <summary>
    /// Adds a dot every 0.5 s and wraps after three: '.', '..', '...', then '.' again.
    /// </summary>
    IEnumerator UpdateSearchText()
    {
        int sound = 0;
        while (!enemyFound)
        {
            yield return new WaitForSeconds(0.5f);
            var dots = dotsText.text;
            if (dots.Length >= 3)
                dots = "";
            dots += ".";
            dotsText.text = dots;
            sound = sound == 0 ? 1 : 0;
        }
    }

    private void MoveHomePanel()
    {
        homePanel.transform.LeanMoveX(0, 1).setEaseOutBounce();
    }

    private void MoveAwayPanel()
    {
        awayPanel.transform.LeanMoveX(0, 1).setEaseOutBounce();
    }

    /// <summary>
    /// Slides the given side's panel to x = 0 over one second with a bouncing ease, and plays the
    /// search sound on every call.
    /// </summary>
    public void MovePanel(PlayerSide playerSide)
    {
        if(playerSide==PlayerSide.HOME) 
        MoveHomePanel();
        else
            MoveAwayPanel();
       SoundBoard.PlaySoundEffect(SoundEffect.OPONENT_SEARCH_1);
    }

    private void OpenPanels()
    {
        // A null awayPanel skips the whole closing animation, so GameStart is not reached from
        // here.
        if (awayPanel == null)
            return;
        // The panels return to the positions that IntroPanel.Init stored.
        awayPanel.transform.LeanMoveX(awayPanel.originalPosition.x, 1).setEaseInSine();
        homePanel.transform.LeanMoveX(homePanel.originalPosition.x, 1).setEaseInSine();
        searchText.gameObject.SetActive(false);
        // The alpha of the background, ribbon and versus image goes from 1 to 0 over one second;
        // one second after that, the intro hides itself and starts the match.
        LeanTween.value(gameObject, value =>
            {
                var colorBg = backGround.color;
                colorBg.a = value;
                backGround.color = colorBg;
                var colorVs = vsImage.color;
                colorVs.a = value;
                vsRibbon.color = colorVs;
                vsImage.color = colorVs;
            }, 1, 0, 1)
            .setOnComplete(() => LeanTween.delayedCall(1f, () =>
            {
                gameObject.SetActive(false);

                gameManager.GameStart();
                
            }));
    }
}
