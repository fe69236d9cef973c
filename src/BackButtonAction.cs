/// <summary>
/// Choices for the back button, with NONE meaning it does nothing.
/// </summary>
public enum BackButtonAction {
    TO_MENU,
    TO_PREVIOUS,
    NONE
}
