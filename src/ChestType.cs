/// <summary>
/// Chest kinds, SIMPLE or SPECIAL; SIMPLE is the zero default.
/// </summary>
public enum ChestType {
    SIMPLE,
    SPECIAL
}
