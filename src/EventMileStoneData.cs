using System.Collections.Generic;
using Studio;

/// <summary>
/// One step of an event: the value to reach, its rewards and whether it was reached or claimed.
/// </summary>
public class EventMileStoneData
{
    public int EventDetailId;
    public int MileStoneValue;
    public List<ItemData> Reward = new List<ItemData>();
    public EnumMilestoneStatus Status;

    public EventMileStoneData(Dictionary<string, object> data)
    {
        this.EventDetailId = Utils.Get<int>(data, "event_detail_id");
        this.MileStoneValue = Utils.Get<int>(data, "milestone_value");
        this.Status = (EnumMilestoneStatus)Utils.Get<int>(data, "status");
        var rewards = Utils.Get<List<object>>(data, "rewards");
        if (rewards != null)
        {
            foreach (Dictionary<string, object> item in rewards)
            {
                Reward.Add(new ItemData(item));
            }
        }
    }
}
