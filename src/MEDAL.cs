/// <summary>
/// Medal ranks in order; the int value keys the "MEDAL" + n terms and AssetManager.spriteMedal.
/// </summary>
public enum MEDAL
{
    PRIVATE,
    CORPORAL,
    SERGEANT,
    LIEUTENANT,
    CAPTAIN,
    MAJOR,
    COLONEL,
    GENERAL,
}
