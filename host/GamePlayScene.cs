// The "GamePlay" scene: the match against the computer, its UI, the tutorial, and the prefabs
// its skills instantiate.
using System.Linq;
using Assets.SimpleLocalization;
using Spine;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void GamePlay()
    {
        Items();
        GameObject cameraObject = new GameObject("Main Camera", typeof(Camera));
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 3, -10);

        // The pitch: the floor (placed on the centre by the background fitter), the side walls,
        // the stands and the goals.
        GameObject center = Child("Center", null);
        center.transform.position = new Vector3(0, -1, 0);
        GameObject floor = Solid("Floor", new Vector2(0, -1), new Vector2(20, 2));
        Solid("LeftWall", new Vector2(-9.5f, 6), new Vector2(1, 14));
        Solid("RightWall", new Vector2(9.5f, 6), new Vector2(1, 14));
        GameObject background = new GameObject("Background", typeof(SpriteRenderer));
        background.transform.position = new Vector3(0, 3, 0);
        background.GetComponent<SpriteRenderer>().sprite = Art.Sprite("stadium", 19.2f, 10.8f);
        BackgroundFitter fitter = background.AddComponent<BackgroundFitter>();
        fitter.floor = floor;
        fitter.center = center;
        for (int i = 0; i < 2; i++)
            Make<Spectator>("Spectator" + (i + 1), null).transform.position = new Vector3(i == 0 ? -4 : 4, 6, 0);
        FansManager fans = Fans();
        Goal homeGoal = Goal("HomeGoal", -8.2f);
        Goal awayGoal = Goal("AwayGoal", 8.2f);

        GameObject ballObject = new GameObject("Ball", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer));
        ballObject.tag = "Ball";
        ballObject.transform.position = new Vector3(0, 3, 0);
        ballObject.GetComponent<Rigidbody2D>().mass = 0.5f;
        ballObject.GetComponent<CircleCollider2D>().radius = 0.35f;
        ballObject.GetComponent<CircleCollider2D>().bounciness = 0.6f;
        ballObject.GetComponent<SpriteRenderer>().sprite = Art.Sprite("ball", 0.7f, 0.7f);
        Ball ball = ballObject.AddComponent<Ball>();
        FootballPlayer homePlayer = Player("HomePlayer", -5, ball);
        FootballPlayer awayPlayer = Player("AwayPlayer", 5, ball);

        // The match UI: scoreboard with names and time, goal text, joystick and buttons, skills.
        GameObject canvas = Canvas("Canvas");
        GameObject board = Panel("ScoreBoard", canvas);
        ScoreBoard scoreBoard = board.AddComponent<ScoreBoard>();
        TextMeshProUGUI homeName = Text("HomeName", board);
        TextMeshProUGUI homeScore = Text("HomeScore", board, "0");
        TextMeshProUGUI time = Text("Time", board);
        Timer timer = time.gameObject.AddComponent<Timer>();
        TextMeshProUGUI awayScore = Text("AwayScore", board, "0");
        TextMeshProUGUI awayName = Text("AwayName", board);
        GameObject goalPanel = Panel("GoalPanel", canvas, false);
        GoalText goalText = UI<GoalText>("GoalText", goalPanel);
        GameObject goalImage = Image("GoalImage", goalText.gameObject).gameObject;
        goalImage.SetActive(false);
        Set(goalText, "textObject", goalImage.GetComponent<Image>());
        Set(goalText, "playerGoalSprite", Art.Sprite("goal_player"));
        Set(goalText, "enemyGoalSprite", Art.Sprite("goal_enemy"));

        MovementJoystick joystick = UI<MovementJoystick>("Joystick", canvas);
        joystick.transform.position = new Vector3(-6.5f, -1, 0);
        joystick.joystickBG = Image("JoystickBG", joystick.gameObject, "joystick_bg").gameObject;
        joystick.joystick = Image("JoystickHandle", joystick.gameObject, "joystick_handle").gameObject;
        EventTrigger trigger = joystick.gameObject.AddComponent<EventTrigger>();
        Entry(trigger, EventTriggerType.PointerDown, data => joystick.PointerDown());
        Entry(trigger, EventTriggerType.Drag, joystick.Drag);
        Entry(trigger, EventTriggerType.PointerUp, data => joystick.PointerUp());
        Button jumpButton = Button("JumpButton", canvas, homePlayer.Jump);
        GameObject kickButtons = Panel("KickButtons", canvas);
        Button("HighKickButton", kickButtons, homePlayer.HighKick);
        Button("LowKickButton", kickButtons, homePlayer.LowKick);

        string[] skills = Enumerable.Range(0, PlayerData.ABILITY_COUNT).Select(i => ((AbilityName)i).ToString()).ToArray();
        GameObject skillButtons = Panel("SkillButtons", canvas);
        Button primary = Button("PrimarySkill", skillButtons);
        Button secondary = Button("SecondarySkill", skillButtons);
        AbilityManager abilityManager = Make<AbilityManager>("AbilityManager", null, abilities =>
        {
            abilities.homeAbilityCarrier = Child("HomeAbilities", abilities.gameObject);
            abilities.awayAbilityCarrier = Child("AwayAbilities", abilities.gameObject);
            abilities.skillCooldownPrimary = Cooldown("PrimaryCooldown", primary.gameObject);
            abilities.skillCooldownSecondary = Cooldown("SecondaryCooldown", secondary.gameObject);
            Set(abilities, "primaryAbilityBtn", primary);
            Set(abilities, "secondaryAbilityBtn", secondary);
            Set(abilities, "targetables", new[] { ballObject, homeGoal.gameObject, awayGoal.gameObject, homePlayer.gameObject, awayPlayer.gameObject, timer.gameObject, board });
            Set(abilities, "abilitesIcons", Art.Sprites(skills));
            Set(abilities, "homePlayer", homePlayer);
            Set(abilities, "awayPlayer", awayPlayer);
        });

        // The intro: searching for the opponent, then both panels with name, rating and skills.
        Intro intro = Panel("Intro", canvas).AddComponent<Intro>();
        Set(intro, "backGround", Image("IntroBackground", intro.gameObject, "intro_background"));
        Set(intro, "vsRibbon", Image("VsRibbon", intro.gameObject, "vs_ribbon"));
        Set(intro, "vsImage", Image("Vs", intro.gameObject, "vs"));
        Set(intro, "skillCardSprites", Art.Sprites(skills));
        Set(intro, "searchText", Text("SearchText", intro.gameObject, "Searching for an opponent"));
        Set(intro, "dotsText", Text("Dots", intro.gameObject));
        intro.homePanel = IntroPanel("HomePanel", intro.gameObject, -20);
        intro.awayPanel = IntroPanel("AwayPanel", intro.gameObject, 20);

        GameManager gameManager = null;
        EndScreen endScreen = EndScreen(canvas, () => gameManager.LoadMenu());
        UIManager uiManager = Make<UIManager>("UIManager", canvas, ui =>
        {
            ui.homeScoreText = homeScore;
            ui.awayScoreText = awayScore;
            ui.timeText = time;
            ui.scoreBoard = board;
            ui.goalText = goalText;
            Set(ui, "endScreen", endScreen);
            Set(ui, "homePlayerName", homeName);
            Set(ui, "awayPlayerName", awayName);
        });
        TutorialManager tutorial = Tutorial(canvas, joystick.gameObject, jumpButton.gameObject, kickButtons, skillButtons);
        DebugPanel(canvas, joystick, homePlayer, awayPlayer, ball);

        gameManager = Make<GameManager>("GameManager", null, gm =>
        {
            gm.uiManager = uiManager;
            gm.homeSkin = homePlayer.GetComponent<SkinChanger>();
            gm.awaySkin = awayPlayer.GetComponent<SkinChanger>();
            gm.abilityManager = abilityManager;
            gm.scoreBoard = scoreBoard;
            gm.homePlayer = homePlayer;
            gm.awayPlayer = awayPlayer;
            gm.ROUND_TIME = 60;
            Set(gm, "joyStick", joystick);
            Set(gm, "introManager", intro);
            Set(gm, "ball", ball);
            Set(gm, "timer", timer);
            Set(gm, "homeGoal", homeGoal);
            Set(gm, "awayGoal", awayGoal);
            Set(gm, "fansManager", fans);
            Set(gm, "tutorialManager", tutorial);
        });
        Set(homeGoal, "gameManager", gameManager);
        Set(awayGoal, "gameManager", gameManager);
    }

    /// <summary>
    /// A solid box tagged "Barrier": the floor and the walls.
    /// </summary>
    static GameObject Solid(string name, Vector2 position, Vector2 size)
    {
        GameObject go = new GameObject(name, typeof(BoxCollider2D));
        go.tag = "Barrier";
        go.transform.position = position;
        go.GetComponent<BoxCollider2D>().size = size;
        return go;
    }

    /// <summary>
    /// The crowd: a skeleton idling until a goal, and the stadium ambience playing from the start.
    /// </summary>
    static FansManager Fans()
    {
        GameObject go = new GameObject("Fans", typeof(SkeletonAnimation), typeof(AudioSource));
        go.transform.position = new Vector3(0, 6, 0);
        SkeletonData data = new SkeletonData();
        data.AddAnimation("Idle", 2);
        data.AddAnimation("celebrite", 3);
        SkeletonAnimation crowd = go.GetComponent<SkeletonAnimation>();
        crowd.Initialize(data);
        crowd.AnimationState.SetAnimation(0, "Idle", true);
        AudioSource ambience = go.GetComponent<AudioSource>();
        ambience.clip = Art.Effects()[(int)SoundEffect.STADIUM_AMBIENCE];
        ambience.loop = true;
        ambience.volume = 0;
        ambience.Play();
        FansManager fans = go.AddComponent<FansManager>();
        fans.skeletonAnimation = crowd;
        fans.audioSource = ambience;
        return fans;
    }

    /// <summary>
    /// A goal: its mouth is a trigger from the floor up, and child 0 is the net's renderer.
    /// </summary>
    static Goal Goal(string name, float x)
    {
        GameObject go = new GameObject(name, typeof(BoxCollider2D));
        go.transform.position = new Vector3(x, 0, 0);
        BoxCollider2D mouth = go.GetComponent<BoxCollider2D>();
        mouth.isTrigger = true;
        mouth.size = new Vector2(1.4f, 4);
        mouth.offset = new Vector2(0, 2);
        GameObject net = Child("Net", go, typeof(SpriteRenderer));
        net.transform.localPosition = new Vector3(0, 2, 0);
        net.GetComponent<SpriteRenderer>().sprite = Art.Sprite("goal", 1.4f, 4);
        return go.AddComponent<Goal>();
    }

    /// <summary>
    /// A player standing on the floor at x, facing the other half: a body collider tagged "Player",
    /// child 0 the head, child 1 the shoe (both triggers), child 2 the body's renderer; the
    /// character skeleton with its skin changer and an animator whose parameter 1 is the shooting
    /// speed.
    /// </summary>
    static FootballPlayer Player(string name, float x, Ball ball)
    {
        float forward = x < 0 ? 1 : -1;
        GameObject go = new GameObject(name, typeof(Rigidbody2D), typeof(CapsuleCollider2D));
        go.tag = "Player";
        go.transform.position = new Vector3(x, 0, 0);
        go.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        go.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        CapsuleCollider2D body = go.GetComponent<CapsuleCollider2D>();
        body.size = new Vector2(2, 4.4f);
        body.offset = new Vector2(0, 2.2f);

        HeadCollider head = Make<HeadCollider>("Head", go);
        head.transform.localPosition = new Vector3(0, 3.8f, 0);
        CircleCollider2D headCircle = head.gameObject.AddComponent<CircleCollider2D>();
        headCircle.isTrigger = true;
        headCircle.radius = 0.8f;
        head.directionX = 0.6f;
        head.directionY = 1;
        Set(head, "ball", ball);
        ShoeCollider shoe = Make<ShoeCollider>("Shoe", go);
        shoe.transform.localPosition = new Vector3(1.2f * forward, 0.5f, 0);
        BoxCollider2D shoeBox = shoe.gameObject.AddComponent<BoxCollider2D>();
        shoeBox.isTrigger = true;
        shoeBox.size = new Vector2(1.4f, 1);
        shoe.stunX = 3;
        shoe.stunY = 3;
        GameObject renderer = Child("Body", go, typeof(SpriteRenderer));
        renderer.transform.localPosition = new Vector3(0, 2.2f, 0);
        renderer.GetComponent<SpriteRenderer>().sprite = Art.Sprite("player", 2, 4.4f);

        SkeletonMecanim skeleton = go.AddComponent<SkeletonMecanim>();
        skeleton.Initialize(Art.Character());
        SkinChanger skin = go.AddComponent<SkinChanger>();
        Set(skin, "skeletonAnimation", skeleton);
        Animator animator = go.AddComponent<Animator>();
        animator.parameters.Add(new AnimatorControllerParameter { name = "Speed" });
        animator.parameters.Add(new AnimatorControllerParameter { name = "ShootingSpeed", defaultFloat = 1 });
        AudioSource steps = go.AddComponent<AudioSource>();
        steps.clip = Art.Effects()[(int)SoundEffect.RUNNING_LOOP];
        steps.loop = true;

        FootballPlayer player = go.AddComponent<FootballPlayer>();
        player.headCollider = head;
        player.shoeCollider = shoe;
        player.skeletonMecanim = skeleton;
        player.animator = animator;
        player.highX = 0.9f;
        player.highY = 0.9f;
        player.lowX = 1;
        player.lowY = 0.3f;
        Set(player, "stepsSound", steps);
        Set(shoe, "parentPlayer", player);
        return player;
    }

    static void Entry(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> action)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddListener(action);
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// A skill button's cooldown bar, empty until the skills are locked.
    /// </summary>
    static RadialBar Cooldown(string name, GameObject button)
    {
        Image fill = Image(name, button, "cooldown");
        fill.fillAmount = 0;
        RadialBar bar = fill.gameObject.AddComponent<RadialBar>();
        bar.fill = fill;
        return bar;
    }

    /// <summary>
    /// A character drawn on the UI, dressed by its skin changer.
    /// </summary>
    static SkinChanger UICharacter(string name, GameObject parent)
    {
        SkeletonGraphic graphic = UI<SkeletonGraphic>(name, parent);
        graphic.Initialize(Art.Character());
        SkinChanger skin = graphic.gameObject.AddComponent<SkinChanger>();
        Set(skin, "isUI", true);
        Set(skin, "skeletonGraphics", graphic);
        return skin;
    }

    /// <summary>
    /// An intro panel, off screen at x until it slides in: name, rating, character and two
    /// hidden skill cards.
    /// </summary>
    static IntroPanel IntroPanel(string name, GameObject parent, float x)
    {
        IntroPanel panel = UI<IntroPanel>(name, parent);
        panel.transform.position = new Vector3(x, 3, 0);
        Set(panel, "nameText", Text("Name", panel.gameObject));
        Set(panel, "ratingText", Text("Rating", panel.gameObject));
        Set(panel, "skinChanger", UICharacter("Character", panel.gameObject));
        foreach (string card in new[] { "skillCardPrimary", "skillCardSecondary" })
        {
            Image image = Image(card == "skillCardPrimary" ? "SkillPrimary" : "SkillSecondary", panel.gameObject);
            image.gameObject.SetActive(false);
            Set(panel, card, image);
        }
        return panel;
    }

    /// <summary>
    /// The end screen, hidden until the match ends; its skip button calls skip.
    /// </summary>
    static EndScreen EndScreen(GameObject canvas, UnityAction skip)
    {
        EndScreen end = Panel("EndScreen", canvas, false).AddComponent<EndScreen>();
        GameObject go = end.gameObject;
        foreach (string sprite in new[] { "winBackground", "looseBacgkround", "winBgShine", "looseBgShine", "winName", "looseName" })
            Set(end, sprite, Art.Sprite("end_" + sprite));
        Set(end, "background", Image("Background", go, "end_background"));
        Set(end, "shineObject", Image("Shine", go, "end_shine"));
        Set(end, "homeName", Image("HomeNameBanner", go, "end_name"));
        Set(end, "awayName", Image("AwayNameBanner", go, "end_name"));
        TextMeshProUGUI winText = Text("WinText", go);
        Set(end, "winText", winText.gameObject.AddComponent<LocalizedText>());
        end.homePlayer = UI<SkeletonGraphic>("HomeCharacter", go);
        end.homePlayer.Initialize(Art.Character());
        end.awayPlayer = UI<SkeletonGraphic>("AwayCharacter", go);
        end.awayPlayer.Initialize(Art.Character());
        foreach (string text in new[] { "homePlayerName", "homeRating", "awayPlayerName", "awayRating", "coinReward", "shoeReward", "ratingChange" })
            Set(end, text, Text(char.ToUpper(text[0]) + text.Substring(1), go));
        Button("Skip", go, skip);
        return end;
    }

    /// <summary>
    /// The gameplay tutorial: six phases with the texts Tutorial_1 to Tutorial_6, each ended by a tap
    /// on the shared tap object; phases 2 to 5 bring forward the given controls in turn (joystick,
    /// jump button, kick buttons, skill buttons).
    /// </summary>
    static TutorialManager Tutorial(GameObject canvas, params GameObject[] controls)
    {
        // The overlay lies over the controls; the tutorial's texts and tap object lie over it.
        GameObject overlay = Panel("Overlay", canvas, false);
        overlay.AddComponent<Cover>();
        GameObject root = Panel("Tutorial", canvas);
        GameObject textPanel = Panel("TutorialText", root, false);
        TextMeshProUGUI description = Text("Description", textPanel);
        TextMeshProUGUI tap = Text("TapToContinue", root, "Tap to continue");
        tap.gameObject.SetActive(false);
        TutorialPhase[] phases = new TutorialPhase[6];
        for (int i = 0; i < phases.Length; i++)
            phases[i] = Phase(root, "Phase" + (i + 1), "Tutorial_" + (i + 1), true, true, true,
                i >= 1 && i <= controls.Length ? new[] { controls[i - 1] } : new GameObject[0]);
        return Make<TutorialManager>("TutorialManager", root, tutorial =>
        {
            tutorial.tutorialPhases = phases;
            TutorialTexts(tutorial, overlay, description, tap);
        });
    }

    /// <summary>
    /// The gameplay debug panel: a button that opens and closes the settings panel, which holds
    /// the value fields (with arrows stepping by the increment), the toggles, reset and menu.
    /// </summary>
    static void DebugPanel(GameObject canvas, MovementJoystick joystick, FootballPlayer homePlayer, FootballPlayer awayPlayer, Ball ball)
    {
        DebugGameplay debug = UI<DebugGameplay>("DebugGameplay", canvas);
        Button("DebugSettings", debug.gameObject, debug.ToggleSettings);
        GameObject panel = debug.settingsPanel = Panel("SettingsPanel", debug.gameObject, false);
        debug.joystick = joystick;
        debug.homePlayer = homePlayer;
        debug.awayPlayer = awayPlayer;
        debug.ball = ball;
        TMP_InputField increment = UI<TMP_InputField>("Increment", panel);
        increment.text = "1";
        debug.speed = Field("Speed", panel, increment);
        debug.kick = Field("Kick", panel, increment);
        debug.jump = Field("Jump", panel, increment);
        debug.drag = Field("Drag", panel, increment);
        debug.gravity = Field("Gravity", panel, increment);
        debug.aiDelay = Field("AIDelay", panel, increment);
        debug.aiController = Labeled("AIPlaying", panel, null, "AI playing:\nTrue");
        debug.jumpingChanger = Labeled("JumpingVersion", panel, null, "Jumping:\n ver. 2");
        debug.toggleJoystickJump = Labeled("JoystickJump", panel, debug.ToggleJoystickJump, "JoyStick Jump: False");
        debug.kickMode = Labeled("ForcePush", panel, debug.ChangeBallPush, "Force push on: False");
        debug.ballPush = debug.kickMode.GetComponentInChildren<TextMeshProUGUI>(true);
        Button("ResetLevel", panel, debug.ResetLevel);
        Button("ToMenu", panel, debug.ToMenu);
    }

    /// <summary>
    /// A value field with a left and a right arrow that step it by the increment.
    /// </summary>
    static TMP_InputField Field(string name, GameObject parent, TMP_InputField increment)
    {
        TMP_InputField field = UI<TMP_InputField>(name, parent);
        foreach (string side in new[] { "Left", "Right" })
        {
            Button arrow = Button(side + "Arrow", field.gameObject);
            arrow.transform.localPosition = new Vector3(side == "Left" ? -1 : 1, 0, 0);
            arrow.gameObject.AddComponent<DebugArrows>().incrementText = increment;
        }
        return field;
    }

    static Button Labeled(string name, GameObject parent, UnityAction onClick, string label)
    {
        Button button = Button(name, parent, onClick);
        Text("Label", button.gameObject, label);
        return button;
    }

    static GameObject IcePrefab()
    {
        GameObject go = new GameObject("Ice", typeof(SpriteRenderer), typeof(PolygonCollider2D));
        Ice ice = go.AddComponent<Ice>();
        Set(ice, "spriteRenderer", go.GetComponent<SpriteRenderer>());
        Set(ice, "smallIce", new[] { Art.Sprite("ice_small"), Art.Sprite("ice_small_cracked") });
        Set(ice, "bigIce", new[] { Art.Sprite("ice_big", 1, 2), Art.Sprite("ice_big_cracked", 1, 2) });
        return go;
    }

    static GameObject GoldPrefab()
    {
        GameObject go = new GameObject("Gold");
        Gold gold = go.AddComponent<Gold>();
        gold.goldBall = Art.Sprite("ball_gold", 0.7f, 0.7f);
        GameObject shine = Child("Shine", go, typeof(SpriteRenderer));
        shine.GetComponent<SpriteRenderer>().sprite = Art.Sprite("ball_shine");
        Set(gold, "ballShine", shine);
        return go;
    }

    /// <summary>
    /// The fire's particles play from the start, as they would on awake.
    /// </summary>
    static GameObject FirePrefab()
    {
        GameObject go = new GameObject("Fire", typeof(ParticleSystem));
        Fire fire = go.AddComponent<Fire>();
        fire.fireParticles = go.GetComponent<ParticleSystem>();
        fire.fireParticles.Play();
        return go;
    }
}
