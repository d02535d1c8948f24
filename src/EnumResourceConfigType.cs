/// <summary>
/// Resource config types Dev, QC, Online and Server, numbered 0 to 3.
/// </summary>
public enum EnumResourceConfigType
{
    Dev,
    QC,
    Online,
    Server
}
