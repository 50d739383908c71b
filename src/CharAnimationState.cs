/// <summary>
/// Character animation states, with two distinct death states, Dead and DeadHead.
/// </summary>
public enum CharAnimationState {
    Idle,
    Walk,
    Shoot,
    Dead,
    DeadHead
}
