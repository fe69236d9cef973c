/*
 * Moves a shared top bar onto the menu screen being shown and displays the coin bar, the
 * experience bar, both or neither according to the screen's panel type. A single bar is centered,
 * while both bars go back to the positions recorded in Start. SetCoins tweens the coin label with
 * LeanTween and pulses the bar on gains.
 */
using TMPro;
using UnityEngine;
public class TopPanel : MonoBehaviour
{
    [SerializeField] GameObject coinBar;
    [SerializeField] GameObject expBar;
    [SerializeField] TextMeshProUGUI coinText;
    [SerializeField] TextMeshProUGUI expText;

    Vector2 coinOgPosition;
    Vector2 expOgPosition;

    void Start()
    {
        coinOgPosition = coinBar.transform.localPosition;
        expOgPosition = expBar.transform.localPosition;

    }

    public void ActivatePanel(MenuScreen screen)
    {
        var panel = screen.panelType;
        transform.SetParent(screen.transform);
        Vector2 center = Vector2.zero;
        if (panel == PanelType.EXP)
        {
            coinBar.SetActive(false);
            expBar.SetActive(true);
            expBar.transform.localPosition = center;
            return;
        }
        if (panel == PanelType.COIN)
        {
            expBar.SetActive(false);
            coinBar.SetActive(true);
            coinBar.transform.localPosition = center;
            return;
        }
        if (panel == PanelType.BOTH)
        {
            expBar.SetActive(true);
            coinBar.SetActive(true);
            expBar.transform.localPosition = expOgPosition;
            coinBar.transform.localPosition = coinOgPosition;
            return;
        }

        expBar.SetActive(false);
        coinBar.SetActive(false);
    }
    public void SetCoins(int coins, bool animated = true)
    {
        // The label's current text is the tween's starting value, so it must always hold an
        // integer.
        int oldCoins = System.Int32.Parse(coinText.text);
        if (!animated)
        {
            coinText.text = "" + coins;
            return;
        }
        LeanTween.value(coinText.gameObject, oldCoins, coins, 0.7f)
                .setOnUpdate((float update) =>
                {
                    coinText.text = "" + (int)update;
                }).setEaseOutSine();
        // Cancelling and resetting the scale keeps repeated updates from stacking pulses. A gain
        // scales the bar to 1.4 and ping-pongs it back, 0.35 s each way.
        coinBar.gameObject.LeanCancel();
        coinBar.transform.localScale = Vector3.one;
        if (oldCoins < coins)
        {
            coinBar.transform.LeanScale(Vector2.one * 1.4f, 0.35f)
                             .setEaseInOutSine().setLoopPingPong(1);
        }
    }

    public void SetExperience(int exp)
    {
        expText.text = "" + exp;
    }
}
