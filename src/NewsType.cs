/// <summary>
/// Three news kinds, numbered 0 to 2 in declaration order; IAP is the default value.
/// </summary>
public enum NewsType
{
    IAP,
    SLOTS_GOLD,
    SLOTS_GEMS,
}
