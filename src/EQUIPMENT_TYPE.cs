/// <summary>
/// Equipment kinds numbered from 1: GUN is 1 and WING is 2.
/// </summary>
public enum EQUIPMENT_TYPE
{
    GUN = 1,
    WING
}
