/// <summary>
/// PK waiting states: NONE is 0, NOT_READY is 1 and READY is 2.
/// </summary>
public enum EnumPKWaitingStatus
{
    NONE,
    NOT_READY,
    READY
}
