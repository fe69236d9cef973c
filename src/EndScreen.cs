/*
 * Fills in the end-of-match screen. SetGraphics picks win or lose art by checking whether the
 * winner is the local player's side, then plays the reaction animations. SetPlayers and SetRewards
 * write names, ratings and rewards, and Activate shows the panel with an animated shine. The
 * SetRewards tween reads the side stored by SetGraphics when it runs after its delay, so that side
 * decides which rating label counts up.
 */
using Assets.SimpleLocalization;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EndScreen : MonoBehaviour
{
    [SerializeField]
    private Sprite winBackground;

    [SerializeField]
    private Sprite looseBacgkround;

    [SerializeField]
    private Sprite winBgShine;

    [SerializeField]
    private Sprite looseBgShine;

    [SerializeField]
    private Sprite playerWinShine;

    [SerializeField]
    private Sprite playerLooseShine;

    [SerializeField]
    private Sprite winName;

    [SerializeField]
    private Sprite looseName;

    [SerializeField]
    private Sprite rewardPanelWin;

    [SerializeField]
    private Sprite rewardPanelLoose;

    [SerializeField]
    private Image background;

    [SerializeField]
    private Image shineObject;

    [SerializeField]
    private Image homeName;

    [SerializeField]
    private Image awayName;

    [SerializeField]
    private Image playerShinem;

    [SerializeField]
    private Image rewardPanel;

    [SerializeField]
    private Button skip;

    [SerializeField]
    private Button rematch;

    [SerializeField]
    private TextMeshProUGUI homeRating;

    [SerializeField]
    private TextMeshProUGUI awayRating;

    [SerializeField]
    private TextMeshProUGUI coinReward;

    [SerializeField]
    private TextMeshProUGUI shoeReward;

    [SerializeField]
    private TextMeshProUGUI homePlayerName;

    [SerializeField]
    private TextMeshProUGUI awayPlayerName;

    [SerializeField]
    private TextMeshProUGUI ratingChange;

    [SerializeField]
    private LocalizedText winText;

    public SkeletonGraphic homePlayer;
    public SkeletonGraphic awayPlayer;

    /// <summary>
    /// Stored for the SetRewards tween, which uses playerSide to choose the rating label to
    /// animate.
    /// </summary>
    private PlayerSide winnerSide;
    private PlayerSide playerSide;
    public void SetGraphics(PlayerSide winner, PlayerSide playersSide)
    {
        winnerSide = winner;
        playerSide = playersSide;

        // A winner equal to the local player's side selects the win layout; anything else selects
        // the lose layout.
        if (winner != playersSide)
        {
            SetLooseScreen(playersSide);
        }
        else
        {
            SetWinScreen(playersSide);
        }

        //Animation set
        SkeletonGraphic winningSpine = winner == PlayerSide.HOME ? homePlayer : awayPlayer;
        // The side not chosen as winner above is the loser, so each skeleton gets exactly one
        // reaction.
        SkeletonGraphic loosingSpine = winner != PlayerSide.HOME ? homePlayer : awayPlayer;
        Debug.Log("Loosing player is: " + loosingSpine + " <> " + loosingSpine);

        // Both reactions play once on track 0 and replace whatever that track was playing.
        winningSpine.AnimationState.SetAnimation(0, Animation.BASE_FOLDER + "/" + Animation.WIN_REACTION, false);
        loosingSpine.AnimationState.SetAnimation(0, Animation.BASE_FOLDER + "/" + Animation.LOSS_REACTION, false);

    }

    public void SetPlayers(int homeRating, int awayRating, string homePlayer, string awayPlayer)
    {
        this.homeRating.text = homeRating.ToString();
        this.awayRating.text = awayRating.ToString();
        homePlayerName.text = homePlayer;
        awayPlayerName.text = awayPlayer;
    }

    public void SetRewards(int coins, int shoes, float playerRating, float ratingGained)
    {
        coinReward.text = "+ " + coins.ToString();
        shoeReward.text = "+ " + shoes.ToString();
        // This is the starting display before the 2 s delay; the tween then overwrites it every
        // update.
        ratingChange.text = ratingGained.ToString();

        if (ratingGained > 0)
        {
            ratingChange.text = "+" + ratingChange.text; 
        }
        // Tweens from 0 to ratingGained over 2 s after a 2 s delay, moving points from the change
        // label into the player's rating. Example: rating 1000 with a gain of 20 shows 1005 and
        // +15 when value is 5; both numbers are truncated to int. A negative change counts down
        // the same way, without a plus sign.
        LeanTween.value(this.gameObject, (float value) =>
        {
            (playerSide == PlayerSide.HOME ? homeRating : awayRating).text = ((int)(playerRating + value)).ToString();
            ratingChange.text = ((int)(ratingGained - value)).ToString();

            if (ratingGained > 0)
            {
                ratingChange.text = "+" + ratingChange.text;
            }

        }, 0, ratingGained, 2.0f).setEaseOutCubic().setDelay(2.0f);
    }

    public void Activate()
    {
        gameObject.SetActive(true);
        // Scale starts at zero so the shine grows out elastically over 3 s, while it turns two
        // full rotations every 10 s and restarts from its start angle on each loop.
        shineObject.transform.localScale = Vector2.zero;

        shineObject.transform.LeanScale(Vector2.one, 3f).setEaseOutElastic();
        shineObject.transform.LeanRotateZ(-720, 10f).setLoopClamp();
    }

    public void SetSkins(SkeletonMecanim homePlayer, SkeletonMecanim awayPlayer)
    {
        // Gives the end screen graphics the match skeletons so they show the same skins.
        this.homePlayer.Skeleton = homePlayer.skeleton;
        this.awayPlayer.Skeleton = awayPlayer.skeleton;
    }

    private void SetLooseScreen(PlayerSide playerSide)
    {
        background.sprite = looseBacgkround;
        shineObject.sprite = looseBgShine;
        // The key is passed to the localization component rather than shown directly.
        winText.LocalizationKey = "You lose";

        if (playerSide == PlayerSide.HOME)
        {
            homeName.sprite = looseName;
        }
        else
        {
            awayName.sprite = looseName;
        }
    }

    private void SetWinScreen(PlayerSide playerSide)
    {
        background.sprite = winBackground;
        shineObject.sprite = winBgShine;
        winText.LocalizationKey = "You win";

        if (playerSide == PlayerSide.HOME)
        {
            homeName.sprite = winName;
        }
        else
        {
            awayName.sprite = winName;
        }
    }
}
