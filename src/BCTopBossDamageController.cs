using UnityEngine;

/// <summary>
/// The top boss damage board of the event view: the rewards by rank, the milestones of the
/// event's config block.
/// </summary>
public class BCTopBossDamageController : MonoBehaviour
{
    public BCEventAutoDrawView DrawView;

    public void SetData(EventData data)
    {
        DrawView.SetData(data);
        DrawView.OnClickAction = GetComponentInParent<BCEventView>().OnClickMileStone;
    }
}
