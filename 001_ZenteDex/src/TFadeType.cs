/// <summary>
/// Fade direction: FADE_IN is 0, the default; FADE_OUT is 1.
/// </summary>
public enum TFadeType
{
    FADE_IN,
    FADE_OUT,
}
