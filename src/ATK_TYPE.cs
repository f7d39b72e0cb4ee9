/// <summary>
/// Attack types step by 3 so that attack + armour indexes BaseData.REAL_ATTACK_RATIO.
/// </summary>
public enum ATK_TYPE : byte
{
    X = 0,
    Y = 3,
    Z = 6,
}
