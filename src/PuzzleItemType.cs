/// <summary>
/// Puzzle item types: NONE is 0 and Suite is 1.
/// </summary>
public enum PuzzleItemType
{
    NONE,
    Suite
}
