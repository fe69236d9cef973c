/*
 * Runs one match. Start loads the saved player data, sets both players' stats and skins, and gives
 * the human side keyboard and joystick control and the other side an AI. It then deals out
 * abilities, names and ratings, and either starts the gameplay tutorial, hands over to the intro
 * or starts play at once. Goals arrive through GoalScored, which freezes the players, ball and
 * timer and releases them after LeanTween delays. The timer callback ends the match at zero unless
 * the score is level, and GameOver grants rewards and shows the result screen. humanSide must be
 * set before AssignAIController, because that method reads it to pick the AI's ability list.
 */
using System.Collections.Generic;
using Assets.SimpleLocalization;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Simples script that controlls core logic of the game 
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// True only from GameStart until the end of GameOver; the tutorial path never sets it.
    /// </summary>
    private bool gameRunning;
    /// <summary>
    /// Set only in GameOver and never cleared here; it stops OnApplicationFocus from forfeiting a
    /// match that has already ended.
    /// </summary>
    private bool gameOver;
    [SerializeField] private MovementJoystick joyStick;
    [SerializeField] private Intro introManager;

    public UIManager uiManager;
    public SkinChanger homeSkin;
    public SkinChanger awaySkin;
    public AbilityManager abilityManager;
    public ScoreBoard scoreBoard;

    [Header("Game entities")] public FootballPlayer homePlayer;
    public FootballPlayer awayPlayer;
    [SerializeField] private Ball ball;
    [SerializeField] private Timer timer;
    [SerializeField] private Goal homeGoal, awayGoal;
    [SerializeField] private FansManager fansManager;
    [Header("Starting abilities")] [SerializeField]
    private bool randomAbilities;
    public AbilityName homeAbility;
    public AbilityName awayAbility;

    private PlayerSide humanSide;
    private PlayerData playerData;
    /// <summary>
    /// Starting match length in seconds, passed to timer.Init; the field is public, so the scene
    /// can override the 15.
    /// </summary>
    public int ROUND_TIME = 15;

    /// <summary>
    /// The AI component added at runtime by AssignAIController; GameStart and the tutorial branch
    /// of Start both use it, so it must exist before either runs.
    /// </summary>
    private AIController aIController;

    /// <summary>
    /// Start fills these ratings and the names below by side, and Intro and the game-over texts
    /// read them.
    /// </summary>
    public int homePlayerRating;
    public int awayPlayerRating;

    public string homePlayerName;
    public string awayPlayerName;

    public Animator animator;

    //This is here because this needs to be called when goal is scored
    [SerializeField] private TutorialManager tutorialManager;

    /// <summary>
    /// Keyboard shortcuts: O cuts the clock, G scores for the human side and P fires the human's
    /// primary ability.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            // Passes -(remaining - 1), which leaves the timer one second from zero; with 10
            // seconds left it adds -9.
            timer.AddTime(-(timer.GetRemainingTime() - 1));
        }

        if (Input.GetKeyDown(KeyCode.G))
            GoalScored(humanSide);

        if (Input.GetKeyDown(KeyCode.P))
        {
            abilityManager.UseAbility(AbilityManager.AbilityIndex.PRIMARY, humanSide);
        }
    }

    public bool IsGameRunning() => gameRunning;

    /// <summary>
    /// Creation of the game
    /// </summary>
    private void Start()
    {
        // The music is switched to the in-game track only if the sound board has an audio source.
        if (SoundBoard.musicAudioSource != null)
        {
            SoundBoard.SetIngameMusic();
            SoundBoard.ToggleMusic(true);
        }
        playerData = PlayerData.GetData();
        var musicVolume = playerData.musicVolume;
        //Fade in music
        if (SoundBoard.musicAudioSource != null)
        {
            // Fades the music volume from 0 up to the saved level over 3 seconds with a cubic
            // ease-in.
            LeanTween.value(gameObject, value => { SoundBoard.musicAudioSource.volume = value; }, 0, musicVolume, 3)
                .setEaseInCubic();
        }

        // Later code branches on humanSide, so changing this value swaps every side-dependent
        // assignment below.
        humanSide = PlayerSide.HOME;

        new RewardManager(0);

        // The human wears the saved equipment and the opponent a random set; each equip then
        // drives SetStats for its player.
        homeSkin.Init(playerData.equip);
        awaySkin.InitRandom();
        Equip awayEquip = awaySkin.GetEquip();

        SetStats(awayEquip, awayPlayer);

        Debug.Log("----------------------------");
        SetStats(playerData.equip, homePlayer);

        uiManager.SetScore(0, 0);

        // Order matters: AssignPlayerController sets humanSide, and AssignAIController reads it.
        AssignPlayerController(humanSide);
        AssignAIController(humanSide == PlayerSide.HOME ? PlayerSide.AWAY : PlayerSide.HOME);

        scoreBoard.Init();

        timer.Init(ROUND_TIME);
        // Runs on each timer change. It refreshes the clock, and at zero it either adds 15 seconds
        // when the score is level or ends the match, so a draw keeps being extended until one side
        // leads.
        timer.OnTimeChanged = () =>
        {
            uiManager.UpdateTime(timer.GetRemainingTime()); //IDEMPOTENT
            //Overal if game is in draw, the timer will be extended
            if (timer.GetRemainingTime() == 0)
            {
                if (scoreBoard.IsDraw())
                    timer.AddTime(15);
                else
                    GameOver();
            }
        };
        uiManager.UpdateTime(timer.GetRemainingTime());

        //Set player's selected abilities and random computer abilities
        List<AbilityName> humanAbilities = new List<AbilityName>();
        List<AbilityName> computerAbilities = new List<AbilityName>();

        // Human abilities come from the saved slots with BLANK entries skipped, so this list can
        // be shorter than the number of slots.
        for (var i = 0; i < playerData.selectedAbilities.Length; i++)
        {
            if (playerData.selectedAbilities[i] != (int) AbilityName.BLANK)
                humanAbilities.Add((AbilityName) playerData.selectedAbilities[i]);
        }


        // The computer draws one distinct random ability per slot; a duplicate draw steps i back
        // so that slot is drawn again. Integer Random.Range never returns ABILITY_COUNT itself.
        for (int i = 0; i < playerData.selectedAbilities.Length; i++)
        {
            var newAbility = (AbilityName) Random.Range(0, PlayerData.ABILITY_COUNT);

            if (computerAbilities.Contains(newAbility))
                i -= 1;
            else
                computerAbilities.Add(newAbility);
        }

        List<AbilityName> homeAbilities = humanSide == PlayerSide.HOME ? humanAbilities : computerAbilities;
        List<AbilityName> awayAbilities = humanSide == PlayerSide.HOME ? computerAbilities : humanAbilities;
        abilityManager.SetAbilities(homeAbilities, awayAbilities);

        // The opponent's name comes from PlayerPrefs, and the default is used when the key is
        // absent.
        var oponentName = PlayerPrefs.GetString("oponentName", "Ezekiel");
        homePlayerName = humanSide == PlayerSide.HOME ? playerData.playerName : oponentName;
        awayPlayerName = humanSide == PlayerSide.AWAY ? playerData.playerName : oponentName;

        //Random rating
        var oponentRating = PlayerData.GetData().rating + Random.Range(-7, 8);
        // The opponent's rating is the player's rating plus an integer from -7 to 7, floored at 0.
        // For example, a rating of 4 with a roll of -6 gives -2, which is clamped to 0.
        if (oponentRating < 0)
            oponentRating = 0;

        homePlayerRating = humanSide == PlayerSide.HOME ? playerData.rating : oponentRating;
        awayPlayerRating = humanSide == PlayerSide.AWAY ? playerData.rating : oponentRating;

        abilityManager.AssignPlayersAbilities(humanSide);
        ball.StopBall();

        uiManager.SetNames(homePlayerName, awayPlayerName);
        Debug.Log(tutorialManager.IsCompleted(TutorialPart.GAMEPLAY));
        // Until the gameplay tutorial is completed, the match skips the intro and the clock,
        // disables the AI and releases only the human player. GameStart is not called on this
        // path, so the timer is not started here.
        if (!tutorialManager.IsCompleted(TutorialPart.GAMEPLAY))
        {
            introManager.gameObject.SetActive(false);
            uiManager.timeText.gameObject.SetActive(false);
            aIController.enabled = false;
            tutorialManager.Init(this);
            tutorialManager.SetTutorialText(true);
            homePlayer.ReleasePlayer();
            tutorialManager.StartTutorial();
            Debug.Log("Tutorial Started");
            return;
        }

        // When the intro is active, it calls GameStart after its animation; otherwise play starts
        // at once.
        if (introManager.gameObject.activeSelf)
            introManager.Init(this, homeAbilities, awayAbilities);
        else
            GameStart();
    }

    /// <summary>
    /// Returns human player side 
    /// </summary>
    /// <returns></returns>
    public PlayerSide GetHumanSide()
    {
        return humanSide;
    }

    /// <summary>
    /// Assigns players based on their stats
    /// </summary>
    public void SetStats(Equip equip, FootballPlayer footballPlayer)
    {
        //BASE STATS
        var moveSpeedBase = 5.5f;
        var moveSpeedMax = 7.5f;
        var jumpBase = 6.75f;
        var jumpMax = 10f;
        var scaleBase = 0.485f;
        var scaleMax = 0.625f;
        var kickStrengthBase = 9f;
        var kickStrengthMax = 13.6f;

        // Each of the four stats is scaled linearly from base to max by the equip value divided by
        // 30, with the arrays in the order kick, speed, scale, jump and equipStats read in that
        // same order. For example, a speed value of 15 gives (7.5 - 5.5) * 0.5 = 1, so the speed
        // is 6.5. Values are not clamped, so a value above 30 goes past the max.
        int[] equipStats = equip.GetStats();
        float[] baseStats = {kickStrengthBase, moveSpeedBase, scaleBase, jumpBase};
        float[] maxStats =
            {kickStrengthMax, moveSpeedMax, scaleMax, jumpMax};

        float[] differences = new float[4];

        for (int i = 0; i < differences.Length; i++)
        {
            differences[i] = (maxStats[i] - baseStats[i]) * (equipStats[i] / 30.0f);
            Debug.Log((differences[i] + " = (" + maxStats[i] + " - " + baseStats[i] + ") * (" + equipStats[i] + " / 30)"));
            Debug.Log(differences[i]);
        }

        footballPlayer.movementSpeed = differences[1] + moveSpeedBase;
        footballPlayer.jumpHeight = differences[3] + jumpBase;
        // The same value is used for x and y, so the player grows evenly.
        footballPlayer.transform.localScale = new Vector2(differences[2] + scaleBase, differences[2] + scaleBase);
        footballPlayer.kickStrength = differences[0] + kickStrengthBase;
    }

    /// <summary>
    /// When goal is scored, players are set back to orignal starting positions
    /// Timer is stopped and goals are increased by 1
    /// </summary>
    public void GoalScored(PlayerSide scorer)
    {
        // Both players are put back at x = -5 and x = 5 before anything else, even for a goal that
        // is then ignored.
        float positionOffset = 5;
        homePlayer.transform.position = new Vector2(-positionOffset, 0);
        awayPlayer.transform.position = new Vector2(positionOffset, 0);
        // During the tutorial, a goal not scored by the human changes nothing beyond that position
        // reset.
        if (!tutorialManager.IsCompleted(TutorialPart.GAMEPLAY) && scorer != humanSide)
            return;
        scoreBoard.GoalScored(scorer);
        uiManager.SetScore(scoreBoard.homeGoals, scoreBoard.awayGoals);


        uiManager.ScoreGoalAnimation(scorer == humanSide);
        //Only player can see achievements
        if (scorer == humanSide)
        {
            // Achievement and mission progress count only the human's goals.
            Debug.Log("Achievement");
            playerData.AddAchievementProgress(AchievementType.GOALS_SCORED);
            playerData.AddMissionProgress(MissionType.SCORE_GOALS);
        }


        fansManager.PlayCelebration();
        homePlayer.StopPlayer();
        awayPlayer.StopPlayer();
        timer.PauseTimer();
        ball.StopBall();

        // These flags stay true for 2.8 seconds, until the inner delayed call clears them.
        homePlayer.goalScored = true;
        awayPlayer.goalScored = true;

        // Timeline: at 2 s the ball is released; at 2.8 s the flags clear, the players are
        // released and the timer resumes.
        LeanTween.delayedCall(2f, () =>
        {
            LeanTween.delayedCall(0.8f, () =>
            {
                homePlayer.goalScored = false;
                awayPlayer.goalScored = false;
                homePlayer.ReleasePlayer();
                awayPlayer.ReleasePlayer();
                timer.StartTimer();
            });
            ball.ReleaseBall();
            
            // In the tutorial, the first human goal completes the gameplay part and ends the match
            // at the 2 s mark.
            if (!tutorialManager.IsCompleted(TutorialPart.GAMEPLAY))
            {
                tutorialManager.SetTutorialText(false);
                tutorialManager.CompleteTutorial(TutorialPart.GAMEPLAY);
                GameOver();
            }
        });
    }

    /// <summary>
    /// Adds keyboard (ManualController) and joystick (MovePlayer) input components to the chosen
    /// player at runtime and records that side as the human side.
    /// </summary>
    public void AssignPlayerController(PlayerSide playerSide)
    {
        humanSide = playerSide;
        GameObject controlledPlayer = playerSide == PlayerSide.HOME ? homePlayer.gameObject : awayPlayer.gameObject;

        controlledPlayer.AddComponent<ManualController>().controlledCharacter =
            controlledPlayer.GetComponent<FootballPlayer>();
        controlledPlayer.AddComponent<MovePlayer>().movementJoystick = joyStick;
    }

    /// <summary>
    /// Adds the AI to the given side and passes it the charged ability list of the side opposite
    /// humanSide.
    /// </summary>
    public void AssignAIController(PlayerSide playerSide)
    {
        GameObject aiPlayer = playerSide == PlayerSide.HOME ? homePlayer.gameObject : awayPlayer.gameObject;
        aIController = aiPlayer.AddComponent<AIController>();
        aIController.Init(ball,
            humanSide == PlayerSide.HOME ? abilityManager.chargedAwayAbilities : abilityManager.chargedHomeAbilities);
    }

    /// <summary>
    /// The timer and whistle start at once, and the players are released after 0.65 s.
    /// </summary>
    public void GameStart()
    {
        timer.StartTimer();
        SoundBoard.PlaySoundEffect(SoundEffect.WHISTLE);
        LeanTween.delayedCall(0.65f, () =>
        {
            homePlayer.ReleasePlayer();
            awayPlayer.ReleasePlayer();
        });

        gameRunning = true;
        // Starts the AI coroutine by name, so AIController must have a method called
        // ConsiderAbility.
        aIController.StartCoroutine("ConsiderAbility");

        ball.ReleaseBall();
    }

    /// <summary>
    /// When game is over, all players are stopped and game timer is also stopped
    /// Information about wheter you won or lost are shown on the screen
    /// </summary>
    public void GameOver()
    {
        gameOver = true;
        timer.StopTimer();
        // The player wins only when the scoreboard's winner equals the human side.
        bool win = scoreBoard.GetWinner() == humanSide;
        SoundBoard.PlaySoundEffect(SoundEffect.WHISTLE);
        // Rewards are computed from the rating before this match's change is added below.
        var rewManager = new RewardManager(playerData.rating);
        rewManager.CalculateRewards(win, scoreBoard.homeGoals);
        var ratingReward = rewManager.ratingChange;
        var coinReward = rewManager.coinReward;
        var expReward = rewManager.expReward;


        homePlayer.StopPlayer();
        awayPlayer.StopPlayer();
        playerData.AddMissionProgress(MissionType.PLAY_GAMES);

        if (win)
        {
            playerData.AddMissionProgress(MissionType.WIN_GAMES);
            playerData.AddAchievementProgress(AchievementType.MATCHES_WON);
            playerData.AddAchievementProgress(AchievementType.EXP_GAINED, expReward);


            //Play match won win
            var anouncerLine = Random.Range(0, 4) == 0
                ? (int) SoundEffect.GOAL_REACTION_3
                : Random.Range((int) SoundEffect.GOAL_REACTION_1, (int) SoundEffect.GOAL_REACTION_3);
            // The victory sound plays together with the announcer line chosen above:
            // GOAL_REACTION_3 one time in four, otherwise an enum value from GOAL_REACTION_1 up to
            // but not including GOAL_REACTION_3.
            SoundBoard.PlaySoundEffect(SoundEffect.VICTORY);
            //play goal commentary
            SoundBoard.PlaySoundEffect((SoundEffect) anouncerLine);
        }
        else
        {
            SoundBoard.PlaySoundEffect(SoundEffect.DEFEAT);
            SoundBoard.PlaySoundEffect(SoundEffect.REACTION_NEGATIVE_1);
        }

        // Coins, experience and rating change after both wins and losses, using the values from
        // RewardManager.
        playerData.AddCoins(coinReward);
        playerData.AddExperience(expReward);
        playerData.AddRating(ratingReward);

        Debug.Log("Game finished");

        uiManager.SetGameOverTexts(homePlayerRating, awayPlayerRating, coinReward, expReward, homePlayerName,
            awayPlayerName, ratingReward);
        uiManager.ShowGameOverScreen(scoreBoard.GetWinner(), humanSide, homePlayer.skeletonMecanim,
            awayPlayer.skeletonMecanim);
        gameRunning = false;
    }

    /// <summary>
    /// Returns to the menu scene
    /// </summary>
    public void LoadMenu()
    {
        // Loads the scene named Menu, which replaces the match scene.
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Losing focus mid-match after the tutorial counts as a forfeit: the away score is set to 999
    /// so the away side leads before GameOver works out the result.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        //Player is out of the game anyway
        if (!focusStatus && !gameOver && tutorialManager.IsCompleted(TutorialPart.GAMEPLAY))
        {
            scoreBoard.awayGoals = 999;
            awayPlayer.StopPlayer();
            GameOver();
        }
    }
}
