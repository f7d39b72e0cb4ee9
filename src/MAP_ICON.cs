/// <summary>
/// The look of a level node on the chapter map; indexes LevelUI.nodePrefs.
/// </summary>
public enum MAP_ICON
{
    NORMAL,
    ELITE,
    BOSS,
}
