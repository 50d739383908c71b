/// <summary>
/// How a chest was won: task, level, ads, or purchase.
/// </summary>
public enum ChestWonType {
    Task,
    Level,
    Ads,
    Buy
}
