/// <summary>
/// A byte-backed enum with three values, 0 to 2, so each value fits in one byte.
/// </summary>
public enum AMR_TYPE : byte
{
    A = 0,
    B = 1,
    C = 2,
}
