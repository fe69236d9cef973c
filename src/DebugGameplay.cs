/*
 * Debug panel for tuning gameplay. Opening the settings panel copies current values from the
 * players, the ball and the away AI into input fields. Closing it parses those fields back and
 * applies each value to both players through ChangePlayerSettings. Other buttons flip the ball
 * push mode, the jump variant, AI control and joystick jumping and relabel themselves, or reload
 * the Menu or GamePlay scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class DebugGameplay : MonoBehaviour
{
    public MovementJoystick joystick;
    public Button jumpingChanger;
    public Button aiController;
    public Button toggleJoystickJump;
    public Button kickMode;

    public TextMeshProUGUI ballPush;

    public FootballPlayer homePlayer;
    public FootballPlayer awayPlayer;

    public GameObject settingsPanel;

    public TMP_InputField jump;
    public TMP_InputField speed;
    public TMP_InputField kick;
    public TMP_InputField drag;
    public TMP_InputField gravity;
    public TMP_InputField aiDelay;
    public Ball ball;

    public void ToggleSettings()
    {
        // The panel is toggled first, so activeSelf below reports the new state: opening fills the
        // fields and closing applies them.
        settingsPanel.SetActive(!settingsPanel.activeSelf);
        if (settingsPanel.activeSelf)
        {
            // Speed is read from the home player while kick and jump come from the away player;
            // once the panel closes, both players share all of these values.
            speed.text = homePlayer.movementSpeed.ToString();
            kick.text = awayPlayer.kickStrength.ToString();
            jump.text = awayPlayer.jumpHeight.ToString();
            drag.text = ball.GetComponent<Rigidbody2D>().drag.ToString();
            gravity.text = homePlayer.GetComponent<Rigidbody2D>().gravityScale.ToString();
            aiDelay.text = awayPlayer.gameObject.GetComponent<AIController>().movementRespondDelay.ToString();
        }
        else
        {
            // float.Parse throws on any field that is not a number, and then none of the values is
            // applied.
            ChangePlayerSettings(float.Parse(speed.text), float.Parse(kick.text), float.Parse(jump.text), float.Parse(drag.text), float.Parse(gravity.text), float.Parse(aiDelay.text));
        }
    }

    public void ToMenu()
    {
        SceneManager.LoadScene("Menu");
    }

    void Start()
    {
        aiController.onClick.AddListener(ToggleAI);
        jumpingChanger.onClick.AddListener(ChangeJumping);
    }

    public void ChangeBallPush()
    {
        ball.forcePush = !ball.forcePush;
        // The label shows the mode after the flip.
        ballPush.text = "Force push on: " + ball.forcePush.ToString();
    }

    void ChangeJumping()
    {
        joystick.distanceJumpVersion = !joystick.distanceJumpVersion;
        jumpingChanger.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = joystick.distanceJumpVersion == true ? "Jumping:\n ver. 1" : "Jumping:\n ver. 2";
    }

    void ToggleAI()
    {
        // The label shows the state that ToggleController returns instead of tracking it here.
        bool currActive = awayPlayer.gameObject.GetComponent<AIController>().ToggleController();
        aiController.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "AI playing:\n" + currActive;
    }

    public void ResetLevel()
    {
        SceneManager.LoadScene("GamePlay");
    }

    public void ToggleJoystickJump()
    {
        // Uses the home player's MovePlayer when it has one, otherwise the away player's.
        MovePlayer mover = homePlayer.GetComponent<MovePlayer>() == null ? awayPlayer.GetComponent<MovePlayer>() : homePlayer.GetComponent<MovePlayer>();
        mover.joystickJump = !mover.joystickJump;
        toggleJoystickJump.GetComponentInChildren<TextMeshProUGUI>().text = "JoyStick Jump: " + mover.joystickJump;
    }

    public void ChangePlayerSettings(float movementSpeed, float kickStrength, float jumpHeight, float ballDrag, float gravity, float respondTime)
    {
        awayPlayer.movementSpeed = movementSpeed;
        homePlayer.movementSpeed = movementSpeed;
        awayPlayer.kickStrength = kickStrength;
        homePlayer.kickStrength = kickStrength;
        awayPlayer.jumpHeight = jumpHeight;
        homePlayer.jumpHeight = jumpHeight;
        ball.GetComponent<Rigidbody2D>().drag = ballDrag;
        homePlayer.GetComponent<Rigidbody2D>().gravityScale = gravity;
        awayPlayer.GetComponent<Rigidbody2D>().gravityScale = gravity;
        // Only the away player's AI delay is changed.
        awayPlayer.gameObject.GetComponent<AIController>().movementRespondDelay = respondTime;
    }

    void Update()
    {
    }
}
