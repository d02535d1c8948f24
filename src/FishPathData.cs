using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fish paths, keyed by path kind written as a number.
/// </summary>
public class FishPathData
{
    public Dictionary<string, FishPathChild> Data = new Dictionary<string, FishPathChild>();

    /// <summary>
    /// The paths file: {"<kind>": {path}, ...}, each path as FishPathChild.Parse reads it.
    /// </summary>
    public FishPathData Parse(Dictionary<string, object> data)
    {
        foreach (var item in data)
        {
            Data[item.Key] = new FishPathChild().Parse((Dictionary<string, object>) item.Value);
        }
        return this;
    }

    /// <summary>
    /// Null for a kind with no path.
    /// </summary>
    public FishPathChild GetFishPathFromKind(string kind)
    {
        FishPathChild child;
        Data.TryGetValue(kind, out child);
        return child;
    }

    public Vector3 GetPathStartPos(string kind)
    {
        return Data[kind].StartPos;
    }

    public Vector3 GetPathScale(string kind)
    {
        return Data[kind].Scale;
    }
}
