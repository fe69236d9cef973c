/*
 * Sets up the main menu scene. On Start, a player who hasn't finished the gameplay tutorial is
 * sent to the GamePlay scene; otherwise PlayerData is loaded and its equip, coins, experience and
 * name are fed to the skin, wardrobe, top panel and name text, and the menu tutorial starts if it
 * isn't done. AddCoins and AddExperience change PlayerData first and then refresh the top panel,
 * and SaveSkin commits the wardrobe's current equip. All three rely on Start having loaded
 * playerData.
 */
using Assets.SimpleLocalization;
using Spine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public bool resetPlayerData = false;
    public SkinChanger skinChanger;
    public PlayerData playerData;
    public WardrobeScreen wardrobeScreen;
    public TopPanel topPanel;
    public TutorialManager tutorialManager;
    public TextMeshProUGUI playerName;

    [SerializeField]
    LocalizedText playerNameLocalized;


    void Awake()
    {
    }
    void Start()
    {
        // When the inspector flag is set, all prefs are wiped before anything reads them.
        if (resetPlayerData)
        {
            PlayerPrefs.DeleteAll();
        }
        if (!tutorialManager.IsCompleted(TutorialPart.GAMEPLAY))
        {
            SceneManager.LoadScene("GamePlay");
            return;
        }

        // Menu music is switched and turned on only when the first background song isn't already
        // loaded.
        if (SoundBoard.musicAudioSource.clip != SoundBoard.instance.backgroundSongs[0])
        {
            SoundBoard.SetMenuMusic();

            SoundBoard.ToggleMusic(true);
        }

        playerData = PlayerData.GetData();
        // The skin is set from the saved equip before the idle animation is played on its
        // skeleton.
        skinChanger.Init(playerData.equip);
        AnimationPlayer.PlayAnimation(skinChanger.GetSkeletonGraphic(), Animation.IDLE_MENU, true);

        wardrobeScreen.Init(playerData.equip);
        topPanel.SetCoins(playerData.coins, false);
        topPanel.SetExperience(playerData.experience);

        playerName.text = playerData.playerName;

        if (!tutorialManager.IsCompleted(TutorialPart.MENU))
        {
            tutorialManager.Init(this);
            tutorialManager.StartTutorial();
        }
        
    }


    public void CompleteMenuTutorial()
    {
        if (!tutorialManager.IsCompleted(TutorialPart.MENU))
            tutorialManager.CompleteTutorial(TutorialPart.MENU);
    }

    private void OnEnable()
    {
    }

    public void AddCoins(int coins)
    {
        playerData.AddCoins(coins);
        topPanel.SetCoins(playerData.coins, true);
    }

    public void AddExperience(int exp)
    {
        playerData.AddExperience(exp);
        topPanel.SetExperience(playerData.experience);
    }

    void Update()
    {
        // Keyboard shortcuts: G adds 2000 coins and F adds 100 experience.
        if (Input.GetKeyDown(KeyCode.G))
        {
            AddCoins(2000);
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            AddExperience(100);
        }
    }

    public void SaveSkin()
    {
        // A new Equip is built from the wardrobe's current items. It is then saved, shown on the
        // menu character and reported back to the wardrobe.
        var currEquip = new Equip(wardrobeScreen.GetCurrentEquip().items, true);
        playerData.SaveSkin(currEquip);
        skinChanger.SetSkin(currEquip);
        wardrobeScreen.EquipSelected();
        AnimationPlayer.PlayAnimation(skinChanger.GetSkeletonGraphic(), Animation.IDLE_SHOP, true);

    }


}
