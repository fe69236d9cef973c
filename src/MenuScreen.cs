/*
 * Fades a menu panel in and out by animating its CanvasGroup alpha with LeanTween over the shared
 * fadeTime of 0.25 s. Deactivate disables the object only after the fade ends. Each screen makes
 * itself ScreenManger.activeScreen when its Start runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(CanvasGroup))]
public class MenuScreen : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    public BackButtonAction backButtonAction;

    public PanelType panelType;

    private static float fadeTime = 0.25f;

    public void Activate()
    {
        gameObject.SetActive(true);
        LeanTween.value(gameObject, UpdateAlpha, 0f, 1f, fadeTime).setEaseInCubic();
    }

    private void Start()
    {
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        ScreenManger.activeScreen = this;
    }

    public void Deactivate()
    {
        // Before Start has cached the CanvasGroup, Deactivate does nothing.
        if (canvasGroup == null)
            return;

        SoundBoard.PlaySoundEffect(SoundEffect.WOOSH_ADITIONAL);

        LeanTween.value(gameObject, UpdateAlpha, 1f, 0f, fadeTime)
            .setOnComplete(() => gameObject.SetActive(false))
            .setEaseOutCubic();
    }

    private void UpdateAlpha(float value)
    {
        canvasGroup.alpha = value;
    }

    public static float GetFadeTime()
    {
        return fadeTime;
    }

}
