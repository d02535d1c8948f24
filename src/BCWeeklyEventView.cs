using System.Collections.Generic;
using Studio;
using UnityEngine;

/// <summary>
/// The weekly event panel of BCEventView: the points of the detail reply and its milestones.
/// </summary>
public class BCWeeklyEventView : MonoBehaviour
{
    public Text2 txtPoint;
    public BCEventAutoDrawView DrawView;

    public void SetData(EventData data, Dictionary<string, object> detail, BCEventTabView tab, Transform effectParent)
    {
        data.Update(detail);
        txtPoint.SetLocalize("ID_GUI_EVENT_POINT", Utils.Get<int>(detail, "point").ToMoneyFormat());
        DrawView.SetData(data, tab);
        DrawView.OnClickAction = effectParent.GetComponent<BCEventView>().OnClickMileStone;
    }
}
