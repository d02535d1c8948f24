/// <summary>
/// Three open types, EGT, GOLD and GEM, numbered 0, 1 and 2.
/// </summary>
public enum EGTOpenType
{
    EGT,
    GOLD,
    GEM
}
