/*
 * Makes its button switch the menu to followingScreen and play its click sound. The sound plays
 * even when a running transition causes the switch to be ignored.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ScreenSwitcher : MonoBehaviour
{
    [SerializeField]
    public MenuScreen followingScreen;
    public SoundEffect clickSound = SoundEffect.UI_BUTTON_2;

    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            ScreenManger.SwitchScreen(followingScreen);
            SoundBoard.PlaySoundEffect(clickSound);
        });
    }
}
