/// <summary>
/// Boost activity states, with NONE as the zero default value.
/// </summary>
public enum BoostState {
    NONE,
    ACTIVE,
    PASSIVE
}
