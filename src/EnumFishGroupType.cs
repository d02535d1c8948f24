/// <summary>
/// Fish groups numbered from King at 1 to Wheel at 5; no member is 0.
/// </summary>
public enum EnumFishGroupType
{
    King = 1,
    Bomb,
    BlackHole,
    Lighting,
    Wheel
}
