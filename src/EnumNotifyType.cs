/// <summary>
/// Notification types; Event, numbered 1, is the only member.
/// </summary>
public enum EnumNotifyType
{
    Event = 1
}
