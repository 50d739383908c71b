/// <summary>
/// Animation numbers for the in-game task badge (PanelTask.Animate) and level bar
/// (PanelLevel.Animate), named after the moment they are played. Ints, because both methods take an
/// int.
/// </summary>
public static class TaskAnimTime
{
	// PanelTask.Animate. The badge shares its place with the score, so in game it only flashes:
	// anim 1 drops it in, holds it 1 s and hides it (the score is hidden 1.3 s around it).
	public const int BLANK = 1;		// Round start with a live task.
	public const int TASK = 1;		// A kill that moved the task on.

	// PanelLevel.Animate.
	public const int FINISH = 2;	// Game over: the player mark pops and turns to the killed icon.
	public const int PLAYER = 3;	// Round start: fades the bar in with the player mark (game state).
}
