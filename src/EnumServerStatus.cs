/// <summary>
/// No members are declared, so each value of it is unnamed.
/// </summary>
public enum EnumServerStatus
{
}
