/// <summary>
/// Game mode enum with a single value, NORMAL, which is also its default value of 0.
/// </summary>
public enum GameMode
{
    NORMAL,
}
