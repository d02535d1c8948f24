/// <summary>
/// Declares the track kinds; its only value is Static.
/// </summary>
public enum TrackType
{
    Static
}
