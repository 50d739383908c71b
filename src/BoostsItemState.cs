/// <summary>
/// Display states for a boost item: active, blinking or disabled.
/// </summary>
public enum BoostsItemState {
    ACTIVE,
    BLINK,
    DISABLED
}
