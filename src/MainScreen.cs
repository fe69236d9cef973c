/*
 * Handles keyboard input on the main menu: A adds one login mission step, R and T raise or lower
 * rating by 100, X adds 100 experience, and holding Escape quits the application.
 */
using UnityEngine;

public class MainScreen : MenuScreen
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            PlayerData.GetData().AddMissionProgress(MissionType.LOGIN, 1);
        }


        if (Input.GetKeyDown(KeyCode.R))
        {
            PlayerData.GetData().AddRating(100);
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            PlayerData.GetData().AddRating(-100);
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            PlayerData.GetData().AddExperience(100);
        }

        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
