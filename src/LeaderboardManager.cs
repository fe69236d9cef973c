/*
 * Builds a 50-place league table for the player's current rank from a JSON file in
 * persistentDataPath. The file is one object holding a "Rank_N" array per rank. A missing rank is
 * generated with random ratings and appended; an existing rank is reloaded, and once the saved
 * refresh time has passed its ratings are nudged and the file is rewritten. The player is then
 * added, the list is sorted by rating, and the player's row is highlighted and scrolled into view.
 */
using System;

using System.Linq;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardManager : MonoBehaviour
{
    private const int LEADERBOARD_SIZE = 50;
    [SerializeField]
    LeagueRow[] leagueRows;

    Player[] loadedPlayers;

    [SerializeField]
    TextAsset namesFile;
    [SerializeField]
    TextAsset generatedPlayers;

    [SerializeField]
    ScrollRect scrollView;


    string[] namesDatabase;
    PlayerData playerData;

    class JsonSave
    {
        public JsonSave(Player[] players)
        {
        }
    }
    
    bool playerHighlited = false;

    private  const int MINUTES_PER_UPDATE = 1;
    private JObject generatedPlayerJson;

    private LeagueRow playersRow;
    private string path;
    private string generatedPlayersString;

    void Start()
    {
        playerData = PlayerData.GetData();

        path = Application.persistentDataPath + "/generatedPlayers.json";

        Debug.Log("File exists + " + File.Exists(path) + "  on path: " + path);
        // An empty file is created on the first run so later appends have a target. Empty text
        // leaves generatedPlayerJson null, which forces generation.
        if (!File.Exists(path))
        {
            var createdFile = new FileStream(path, FileMode.CreateNew);
            generatedPlayersString = "";
            createdFile.Close();
        }
        else
        {
            generatedPlayersString = File.ReadAllText(path);
        }

        Debug.Log("2 File exists + " + File.Exists(path) + "\n " + generatedPlayersString);
        if (generatedPlayersString.Length > 0)
        {
            Debug.Log("Parsing af");
            generatedPlayerJson = JObject.Parse(generatedPlayersString);
        }

        Debug.Log("<color=red> TEXT: " + generatedPlayersString + "</color>");
        // Names are one per line; GeneratePlayers picks them by rank and position.
        namesDatabase = namesFile.text.Split('\n');
        loadedPlayers = LoadPlayers();

        for(int i=0; i < LEADERBOARD_SIZE; i++)
        {
            // Filling stops at the first unassigned row.
            if (leagueRows[i] == null)
            {
                return;
            }
            leagueRows[i].Init(loadedPlayers[i], i + 1);

            // Only the first row matching both the player's rating and name is highlighted.
            if (loadedPlayers[i].rating == playerData.rating && loadedPlayers[i].playerName.Equals(playerData.playerName) && !playerHighlited)
            {
                playersRow = leagueRows[i];
                playerHighlited = true;
                leagueRows[i].HighlightRow();
                // Each row moves the scroll by 0.02, one fiftieth. For example, index 11 gives 1 -
                // 0.02 * 10 = 0.8.
                scrollView.verticalNormalizedPosition = 1 - (0.02f) * (i -1);
            }
        }
    }

    private void Update()
    {     
    }

    public void SetOponentname()
    {
        PlayerPrefs.SetString("oponentName", loadedPlayers[UnityEngine.Random.Range(0, loadedPlayers.Length)].playerName);
    }

    Player[] GeneratePlayers(RewardManager rewardManager)
    {
        Player[] generatedPlayers = new Player[LEADERBOARD_SIZE];

        // Generated ratings fall between the current rank's threshold and the next threshold. At
        // the top rank the fixed 3500 to 7500 range is used instead.
        int downRange = rewardManager.GetCurrentRankTreshold();
        int upperRange = rewardManager.GetRankTreshold(rewardManager.GetCurrentRank());

        int rank = rewardManager.GetCurrentRank();

        if(rank == rewardManager.GetMaxRank() ) //trenutni je najveci
        {
            upperRange = 7500;
            downRange = 3500;
        }

        for (int i = 1; i < LEADERBOARD_SIZE; i++)
        {
            Debug.Log($"Range: {downRange} -{upperRange}");
            Debug.Log($"{generatedPlayers.Length}   i:{i}... names databe Length: {namesDatabase.Length}, curr_rank, new PlayerIdx{rank * LEADERBOARD_SIZE +i}");
            generatedPlayers[i] = (new Player(UnityEngine.Random.Range(downRange, upperRange),
                namesDatabase[rank * LEADERBOARD_SIZE + i]));
        }
        generatedPlayers[0] = new Player(playerData.rating, playerData.playerName);

        // Skip(1) leaves the player out, so each stored rank holds 49 generated players.
        var output = JsonConvert.SerializeObject(generatedPlayers.Skip(1),
        Formatting.Indented,
        new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        });

        // When the file already holds ranks, its last line (the closing brace) is dropped. The new
        // rank is then appended after a comma and the object is closed again.
        if (generatedPlayerJson != null && generatedPlayerJson.Count > 0)
        {
            var previousLines = File.ReadAllLines(path).ToList<string>();
            File.WriteAllLines(path, previousLines.GetRange(0, previousLines.Count-1).ToArray());
        }

        using (StreamWriter writer = File.AppendText(path))
        {
            var rankStart = (generatedPlayerJson != null && generatedPlayerJson.Count > 0) ? "," : "{";
            writer.Write(rankStart + $" \"Rank_{rank}\": ");

            writer.Write(output + "\n}");
        }

        return generatedPlayers;
    }

    public void RefreshRatings(RewardManager rewardManager)
    {
        Debug.Log("REFRESH <<<<<<<<<<");
        int downRange = rewardManager.GetCurrentRankTreshold();
        int upperRange = rewardManager.GetRankTreshold(rewardManager.GetCurrentRank());
        int rank = rewardManager.GetCurrentRank();
        if (rank == rewardManager.GetMaxRank()) //trenutni je najveci
        {
            upperRange = 7500;
            downRange = 3500;
        }
        // Needs generatedPlayerJson to contain the current rank already. Each rating moves by -3
        // to +3. A rating that reaches the upper range is reset to upperRange-3 to upperRange-1,
        // and one at or below the lower range is reset to downRange to downRange+2. For example,
        // 998 + 3 = 1001 with an upper range of 1000 becomes 997 to 999.
        foreach (var item in generatedPlayerJson["Rank_" + rank])
        {
            var newPlayerRating = (int)item["rating"] + UnityEngine.Random.Range(-3, 4);
            if (newPlayerRating >= upperRange)
            {
                newPlayerRating = UnityEngine.Random.Range(upperRange - 3, upperRange);
            }
            else if (newPlayerRating <= downRange)
            {
                newPlayerRating = UnityEngine.Random.Range(downRange, downRange + 3);
            }

            item["rating"] = newPlayerRating;
        }

        // The whole object, with every rank, is written back.
        File.WriteAllText(path, generatedPlayerJson.ToString());

    }

    Player[] LoadPlayers()
    {
        string rankKey = "Rank_";

        var rewardManager = new RewardManager(playerData.rating);


        Player[] players;
        if (generatedPlayerJson == null || generatedPlayerJson["Rank_" + rewardManager.GetCurrentRank()] == null)
        {
            Debug.Log($"{generatedPlayerJson} <> ");

            players = GeneratePlayers(rewardManager);
            Debug.Log("GENERATING NEW PLAYEES");
        }
        else
        {
            Debug.Log($"PARSING EXISTING PLAYERS");

            // With no saved time the default is now, so the first load refreshes at once.
            var lastRefreshDate = PlayerPrefs.GetString(DATE_SAVE_KEY, DateTime.Now.ToString(playerData.dateFormat));

            Debug.Log(lastRefreshDate + " last Refresh<<<");
            Debug.Log((DateTime.Parse(lastRefreshDate) - DateTime.Now).TotalSeconds + " <<<<<<<<<<<");

           

            // A stored time at or before now means a refresh is due; the next one is scheduled
            // MINUTES_PER_UPDATE minutes later.
            if ((DateTime.Parse(lastRefreshDate) - DateTime.Now).TotalSeconds <= 0)
            {
                RefreshRatings(rewardManager);
                Debug.Log($"REFREEEEEEEEEEEESH");
                PlayerPrefs.SetString(DATE_SAVE_KEY, DateTime.Now.AddMinutes(MINUTES_PER_UPDATE).ToString(playerData.dateFormat));
            }


            players = new Player[LEADERBOARD_SIZE];
            int playerIdx = 0;
            foreach (var player in generatedPlayerJson[rankKey + rewardManager.GetCurrentRank()])
            {
                players[playerIdx] = new Player((int)player["rating"],
                    player["playerName"].ToString());
                playerIdx++;
            }

            // The 49 stored entries fill slots 0 to 48, leaving the last slot for the player.
            players[players.Length -1] = new Player(playerData.rating, playerData.playerName);
        }

        Debug.Log(players[0] + " <<.// " + players.Length);

        // OrderByDescending keeps the input order for equal ratings.
        players = players.OrderByDescending(player => player.rating).ToArray();

        return players;
    }

    private const string DATE_SAVE_KEY = "dateSave";
}
