/// <summary>
/// Character life states; NONE is the zero default before IDLE.
/// </summary>
public enum CharState {
    NONE,
    IDLE,
    DEAD
}
