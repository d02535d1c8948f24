using System.Collections.Generic;
using Studio;

/// <summary>
/// An event from the data config ("event_{type}_{id}" → "items"); RawData keeps that block for the
/// views that read their own keys from it.
/// </summary>
public class EventData
{
    public int EventId;
    public int EventType;
    public EventDateData StartDate;
    public EventDateData EndDate;
    public bool IsHide;
    public bool IsHaveGiftReceive;
    public bool IsUpdatedData;
    public List<EventMileStoneData> MileStones = new List<EventMileStoneData>();
    public Dictionary<string, object> RawData;

    public EventData(Dictionary<string, object> data)
    {
        this.RawData = data;
        this.EventId = Utils.Get<int>(data, "event_id");
        this.EventType = Utils.Get<int>(data, "type");
        this.StartDate = new EventDateData(Utils.Get<string>(data, "start_date"));
        this.EndDate = new EventDateData(Utils.Get<string>(data, "end_date"));
        ParseMileStones(data);
        // A block that carries its milestones is already got: no detail request is needed.
        this.IsUpdatedData = MileStones.Count > 0;
    }

    /// <summary>
    /// Takes the milestones of an event detail reply.
    /// </summary>
    public void Update(Dictionary<string, object> data)
    {
        ParseMileStones(data);
        this.IsUpdatedData = true;
    }

    private void ParseMileStones(Dictionary<string, object> data)
    {
        var list = Utils.Get<List<object>>(data, "milestones");
        if (list == null)
        {
            return;
        }
        MileStones.Clear();
        foreach (Dictionary<string, object> item in list)
        {
            MileStones.Add(new EventMileStoneData(item));
        }
    }
}
