/*
 * Edits the player's name and the music and effects volumes, and can restart the gameplay
 * tutorial. The edit button's sprite doubles as its state. With the pencil sprite, pressing the
 * button focuses the name field; with the check sprite set by TextEdited, pressing it saves the
 * typed name.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsScreen : MonoBehaviour
{
    int chosenLanguage;
   
    [SerializeField]
    private Sprite[] flags;
    [SerializeField]
    private TMP_InputField inputField;
    [SerializeField]
    private Button finishEditingBtn;
    [SerializeField]
    private TextMeshProUGUI playerMenuName;
    [SerializeField]
    private Sprite checkSprite;
    private Sprite pencilSprite;
    [SerializeField]
    private Slider musicSlider;
    [SerializeField]
    private Slider effectsSlider;

    private PlayerData playerData;

    void Awake()
    {
        playerData = PlayerData.GetData();
        // Whatever sprite the button carries at Awake is taken as the pencil sprite.
        pencilSprite = finishEditingBtn.image.sprite;
        finishEditingBtn.onClick.AddListener(SaveName);

        // The sliders are set before their listeners are added, so loading the saved values does
        // not write them back.
        musicSlider.value = playerData.musicVolume;
        effectsSlider.value = playerData.effectsVolume;
        Debug.Log(playerData.effectsVolume + " "+ playerData.musicVolume);

        musicSlider.onValueChanged.AddListener((float volume) => SetVolume());
        effectsSlider.onValueChanged.AddListener((float volume) => SetVolume());


    }

    public void PlayTutorial()
    {
        // Sets the saved gameplayTut value to 0 before loading build index 1.
        PlayerPrefs.SetInt("gameplayTut", 0);
        SceneManager.LoadScene(1);
    }

    void OnEnable()
    {
        inputField.text = playerData.playerName;
        // Returning to the screen puts an unfinished edit back into pencil mode.
        if (finishEditingBtn.image.sprite != pencilSprite)
        {
            finishEditingBtn.image.sprite = pencilSprite;
        }
    }

    public void SaveName()
    {
        if (finishEditingBtn.image.sprite == pencilSprite)
        {
            inputField.Select();
            inputField.ActivateInputField();
        }
        else
        {
            playerData.ChangeNickname(inputField.text);
            finishEditingBtn.image.sprite = pencilSprite;
            playerMenuName.text = inputField.text;
        }
    }

    public void SetVolume()
    {
        // A change on either slider saves both values together.
        playerData.SetVolume(musicSlider.value, effectsSlider.value);
    }

    public void TextEdited()
    {
        if (finishEditingBtn.image.sprite != checkSprite)
        {
            finishEditingBtn.image.sprite = checkSprite;
        }
    }
}
