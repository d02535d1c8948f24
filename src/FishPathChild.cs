using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One fish path: which side it starts from, how many fish a parade on it carries, where it is
/// placed, and the fun animations its fish play along the way.
/// </summary>
public class FishPathChild
{
    public bool IsLeft;
    public bool IsSpecial;
    public int FishNum;
    public Vector3 StartPos;
    public Vector3 Scale;
    public List<FrameInfo> FunList;
}
