/*
 * Shows one leaderboard line. Init writes the place, rating and name, and HighlightRow swaps the
 * panel sprite to mark the player's own row.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeagueRow : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI placeText, ratingText, playerNameText;
    [SerializeField]
    Image rowPanel;
    [SerializeField]
    Sprite playerPanelSprite;

    private Sprite normalPanelSprite;

    public void Init(Player player, int place)
    {
        placeText.text = place.ToString();
        ratingText.text = player.rating.ToString();
        playerNameText.text = player.playerName;
        // Remembers the row's current panel sprite on each Init.
        normalPanelSprite = rowPanel.sprite;
    }


    public void HighlightRow()
    {
        rowPanel.sprite = playerPanelSprite;
        Debug.Log("row highlightecd");

    }
}
