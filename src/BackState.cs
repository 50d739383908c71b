/// <summary>
/// Either IDLE or MOVING; IDLE is the zero default value.
/// </summary>
public enum BackState {
    IDLE,
    MOVING
}
