using UnityEngine;

/// <summary>
/// It manages the Screen coming back action perfomred by the button.
/// </summary>
public class BackButton : MonoBehaviour {
	private ScreenManger screenManger;
	private BackButtonAction curr_action;

	/// <summary>
	/// Performs its corresponding action upon clicking.
	/// </summary>
	public void PerformAction() {
		if (curr_action == BackButtonAction.TO_MENU) {
			screenManger.BackToMenu();
		} else {
			screenManger.PreviousScreen();
		}

		SoundBoard.PlaySoundEffect(SoundEffect.UI_BUTTON_4);
	}

	/// <summary>
	/// Initializes the object.
	/// <param name="screenManger">The core game's menu screen controller.</param>
	/// </summary>
	public void Init(ScreenManger screenManger) {
		this.screenManger = screenManger;
	}

	/// <summary>
	/// Sets up the type of the button.
	/// <param name="action">The type of action the current button will perform.</param>
	/// </summary>
	public void SetUpButton(BackButtonAction action) {
		curr_action = action;
	}
}
