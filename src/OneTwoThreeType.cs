/// <summary>
/// One-two-three types numbered 1 to 3: KEO, BUA, BAO.
/// </summary>
public enum OneTwoThreeType
{
    KEO = 1,
    BUA,
    BAO
}
