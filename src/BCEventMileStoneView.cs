using UnityEngine;

/// <summary>
/// One milestone drawn by BCEventAutoDrawView.
/// </summary>
public class BCEventMileStoneView : MonoBehaviour
{
    public EventMileStoneData Data;
}
