/*
 * Starts the menu music at once, then after one second loads the GamePlay scene if neither
 * tutorial flag is saved as done, and the Menu scene otherwise. The flag keys match
 * TutorialManager's.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    [SerializeField]
    Image backgroundImage;

    void Start()
    {
        LeanTween.delayedCall(1f, () => {
            if (PlayerPrefs.GetInt("gameplayTut",0) == 0 && PlayerPrefs.GetInt("menuTut", 0) == 0)
            {
                SceneManager.LoadScene("GamePlay");
            }
            else
            {                
                SceneManager.LoadScene("Menu");
            }
        });

        SoundBoard.SetMenuMusic();

        SoundBoard.ToggleMusic(true);
    }  
}
