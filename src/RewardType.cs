/// <summary>
/// Reward kinds; RewardPopup uses the type's name as the translation term for a reward with no
/// code.
/// </summary>
public enum RewardType
{
    GEMS,
    GOLD,
    PETROL,
    EXP,
    LEADERSHIP,
    BIG_GEMS,
    FREESPIN,
    ARMY_E,
    ARMY_T,
    ITEM,
}
