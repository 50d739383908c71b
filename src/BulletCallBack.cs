/// <summary>
/// Bullet results: none, wall, shield, head, body, or out.
/// </summary>
public enum BulletCallBack {
    NONE,
    Wall,
    Shield,
    Head,
    Body,
    Out
}
