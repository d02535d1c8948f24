/// <summary>
/// A fun animation that fish on a path play when the path clip reaches Start seconds.
/// </summary>
public class FrameInfo
{
    public string AnimName;
    public float Start;
}
