/// <summary>
/// Fish game types; ONE_TWO_THREE, numbered 1, is the only member.
/// </summary>
public enum FishGameType
{
    ONE_TWO_THREE = 1
}
