using System.Collections.Generic;
using Studio;
using UnityEngine;

/// <summary>
/// The fish-point event panel of BCEventView: the fish points of the detail reply and its
/// milestones.
/// </summary>
public class BCFishPointView : MonoBehaviour
{
    public Text2 txtPoint;
    public BCEventAutoDrawView DrawView;

    public void SetData(EventData data, Dictionary<string, object> detail, BCEventTabView tab, BCEventView eventView)
    {
        data.Update(detail);
        txtPoint.SetLocalize("ID_GUI_EVENT_FISH_POINT", Utils.Get<int>(detail, "point").ToMoneyFormat());
        DrawView.SetData(data, tab);
        DrawView.OnClickAction = eventView.OnClickMileStone;
    }
}
