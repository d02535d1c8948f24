/// <summary>
/// Menu types: Quit is 0 and End is 1.
/// </summary>
public enum MenuType
{
    Quit,
    End
}
