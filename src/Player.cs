/*
 * Rating and name pair. Its public fields serialize as the "rating" and "playerName" keys that
 * LeaderboardManager reads back.
 */
using UnityEngine;

public class Player
{
    public int rating;
    public string playerName;
    public Player(int rating, string playerName)
    {
        this.rating = rating;
        this.playerName = playerName;
    }

}
