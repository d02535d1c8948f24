/// <summary>
/// Declares no members; any value cast to this type stays unnamed.
/// </summary>
public enum EnumServerSignal
{
}
