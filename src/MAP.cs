/// <summary>
/// Battle maps; the name loads Terrain/NAME, and without its last digit BG/ and BG_Far/.
/// The 17 maps come first so a random pick over 0..16 never gives RANDOM.
/// </summary>
public enum MAP
{
    GRASS1,
    GRASS2,
    GRASS3,
    SNOW1,
    SNOW2,
    SNOW3,
    DESERT1,
    DESERT2,
    DESERT3,
    CITY1,
    CITY2,
    CITY3,
    JUNGLE1,
    JUNGLE2,
    JUNGLE3,
    NIGHT1,
    NIGHT2,
    RANDOM,
}
