/// <summary>
/// A bullet is ACTIVE or PASSIVE; ACTIVE is the default.
/// </summary>
public enum BulletState {
    ACTIVE,
    PASSIVE
}
