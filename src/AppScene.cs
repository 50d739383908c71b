/// <summary>
/// App scenes and screens; NONE is the zero default value.
/// </summary>
public enum AppScene {
    NONE,
    QUIZ,
    GAME,
    FINISH,
    LOCATIONS,
    HEROES,
    WANDS,
    SPELLS,
    BOOSTS,
    CHESTS,
    BANK
}
