/*
 * Debug actions: wiping all saved data, adding 500 progress to a mission, or adding 50 rating. The
 * wipe and the rating change both reload the Menu scene so the screens rebuild from the new data.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuDebug : MonoBehaviour
{
    public void ResetData()
    {
        PlayerPrefs.DeleteAll();
        PlayerData.data = null;
        SceneManager.LoadScene("Menu");
    }
    public void AddMissionProgres(int missionIdx)
    {
        PlayerData.GetData().AddMissionProgress(missionIdx, 500);
    }

    public void AddRating()
    {
        PlayerData.GetData().AddRating(50);
        SceneManager.LoadScene("Menu");
    }
}
