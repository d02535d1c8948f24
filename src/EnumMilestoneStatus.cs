/// <summary>
/// Milestone states numbered 0 to 2: None, Active, then Received.
/// </summary>
public enum EnumMilestoneStatus
{
    None,
    Active,
    Received
}
