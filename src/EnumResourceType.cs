/// <summary>
/// Resource types: Internal is 0 and Local is 1.
/// </summary>
public enum EnumResourceType
{
    Internal,
    Local
}
