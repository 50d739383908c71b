/// <summary>
/// Contexts where a chest is shown; GAME is the zero default.
/// </summary>
public enum ChestPlace {
    GAME,
    OPEN_CHEST,
    OPEN_CHEST_CARD,
    SHOP_LIST,
    LINE,
    AD_BUTTON,
    LOCATION_TASK
}
