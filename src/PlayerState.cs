/// <summary>
/// Player states; IDLE is zero, so a default-initialized state reads as IDLE.
/// </summary>
public enum PlayerState {
    IDLE,
    MOVING,
    JUMPING,
    KICKING
}
