/// <summary>
/// Life of a pooled ItemAudioSource. UNUSED is 0, so a fresh item is free; DELAY waits for its start
/// delay, PLAYING sounds, and STOPPING fades out before it goes back to UNUSED.
/// </summary>
public enum SoundState
{
	UNUSED,
	DELAY,
	PLAYING,
	STOPPING
}
