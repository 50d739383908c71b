/// <summary>
/// Tab kinds for section buttons; Boosts is the zero default.
/// </summary>
public enum ButtonTabType {
    Boosts,
    Heroes,
    Locations,
    Chests,
    Bank
}
