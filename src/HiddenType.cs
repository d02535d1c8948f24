/// <summary>
/// Two hidden types: hidden is 0 and disable is 1.
/// </summary>
public enum HiddenType
{
    hidden,
    disable
}
