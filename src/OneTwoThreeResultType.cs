/// <summary>
/// One-two-three result types numbered 1 to 3: THANG, THUA, HOA.
/// </summary>
public enum OneTwoThreeResultType
{
    THANG = 1,
    THUA,
    HOA
}
