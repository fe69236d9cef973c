using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Represents the Goal visual feedback on the match UI.
/// </summary>
public class GoalText : MonoBehaviour {
    [SerializeField] private float ANIMATION_TIME = .5f;
    [SerializeField] private Image textObject;
    [SerializeField] private Sprite playerGoalSprite;
    [SerializeField] private Sprite enemyGoalSprite;

    /// <summary>
    /// Shows the text image on screen with animations.
    /// </summary>
    private void ShowText() {
        transform.parent.gameObject.SetActive(true);
        textObject.transform.eulerAngles = new Vector3(0, 0, -5);
        textObject.transform.LeanRotateZ(5, ANIMATION_TIME).setLoopPingPong().setEaseInOutSine();
        textObject.gameObject.SetActive(true);
        textObject.transform.localScale = Vector3.one * .3f;
        textObject.gameObject.LeanScale(Vector3.one, ANIMATION_TIME).setEaseOutElastic().setOnComplete(CloseText);
    }

	public void GoalScored(bool playerScored) {
        LeanTween.cancel(textObject.gameObject);
        textObject.sprite = (playerScored ? playerGoalSprite : enemyGoalSprite);
		ShowText();
    } 

    /// <summary>
    /// Closes the text image with the same animation it opened.
    /// </summary>
    private void CloseText() {
        textObject.gameObject.LeanScale(Vector3.one * .3f, ANIMATION_TIME).setEaseInElastic().setOnComplete(() => {
                LeanTween.cancel(gameObject);
                textObject.gameObject.SetActive(false);
                transform.parent.gameObject.SetActive(false);
            }).delay = ANIMATION_TIME;
    }
}
