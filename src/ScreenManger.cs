/*
 * Switches between menu screens through static state, fading the old screen out and the new one in
 * while a click blocker stops input. Start copies the serialized back button, top panel and
 * blocker into statics, so it must run before any switch.
 */
using UnityEngine;

public class ScreenManger : MonoBehaviour
{
    public static MenuScreen activeScreen { get; set; }
    static MenuScreen previousScreen { get; set; }

    [SerializeField] BackButton cancelButton;

    [SerializeField] TopPanel topPanel;

    static BackButton backButton;
    static TopPanel progressPanel;

    [SerializeField] MenuScreen landingPage;

    [SerializeField] GameObject clickBlockerObject;
    static GameObject clickBlocker;

    public static void SwitchScreen(MenuScreen screen)
    {
        // A request made while the current screen is still tweening is ignored, so transitions
        // never overlap.
        if (activeScreen != null && LeanTween.isTweening(activeScreen.gameObject))
        {
            return;
        }

        ToggleInput(false);

        if (activeScreen != null)
        {
            activeScreen.Deactivate();
            previousScreen = activeScreen;
        }
        activeScreen = screen;
        // Input stays blocked for two fade times: the new screen activates after the first, and
        // input returns after the second.
        LeanTween.delayedCall(MenuScreen.GetFadeTime(), () =>
        {
            screen.Activate();
            if (screen.backButtonAction != BackButtonAction.NONE)
            {
                backButton.transform.SetParent(screen.transform);
                backButton.SetUpButton(screen.backButtonAction);
            }
            progressPanel.ActivatePanel(screen);
            LeanTween.delayedCall(MenuScreen.GetFadeTime(), () =>
            {
                ToggleInput(true);
            });
        });
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            activeScreen.Deactivate();
        }
    }

    static void ToggleInput(bool enabled)
    {
        clickBlocker.SetActive(!enabled);
    }

    void Start()
    {
        backButton = cancelButton;
        backButton.Init(this);
        progressPanel = topPanel;
        clickBlocker = clickBlockerObject;
    }

    public void PreviousScreen()
    {
        // SwitchScreen stores the current screen as previous, so calling this twice returns to
        // where it started.
        SwitchScreen(previousScreen);
    }

    public void BackToMenu()
    {
        SwitchScreen(landingPage);
    }
}
