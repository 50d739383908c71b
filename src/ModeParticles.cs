/// <summary>
/// Modes for ParticlePack.SetMode on a location icon. Ints, because SetMode takes an int.
/// </summary>
public static class ModeParticles
{
	public const int CLOSED = 1;	// Back layer only, for a location that is not opened yet.
	public const int OPENED = 2;	// Both layers.
}
