/// <summary>
/// A start or end moment of an event as shown to the player, from text like "2024-05-01 08:00".
/// </summary>
public class EventDateData
{
    public string Date;
    public string Time;

    public EventDateData(string text)
    {
        string[] parts = (text ?? string.Empty).Split(' ');
        this.Date = parts[0];
        this.Time = parts.Length > 1 ? parts[1] : string.Empty;
    }
}
