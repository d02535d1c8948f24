using UnityEngine;

/// <summary>
/// One button of the Central screen: label key, icon and size, and whether it shows.
/// </summary>
public class BCCentralViewData
{
    public int ID;
    public string Localize;
    public string IconName;
    public string Asset2d;
    public Vector3 Size;
    public bool IsEnable;
}
