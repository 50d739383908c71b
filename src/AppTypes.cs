/// <summary>
/// Audio categories and playback states, including fade-in and fade-out transitions.
/// </summary>
public enum AUDIO_TYPE {
    EFFECT,
    BACKGROUND
}

public enum AUDIO_ACTION_TYPE {
    NONE,
    PLAYING,
    FADE_OUT,
    FADE_IN,
    OFF
}
