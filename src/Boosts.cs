/// <summary>
/// The four boost kinds; X2 is the zero default value.
/// </summary>
public enum Boosts {
    X2,
    BIGWAND,
    SHIELD,
    POWERSHOT
}
