/// <summary>
/// Has no members; every value of this type is an unnamed number.
/// </summary>
public enum EnumMailItemType
{
}
