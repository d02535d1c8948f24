using System.Collections.Generic;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first-charge event panel of BCEventView: the milestones of the detail reply, and a charge
/// button (the gem store) while none is reached yet.
/// </summary>
public class BCFirstChargeView : MonoBehaviour
{
    public BCEventAutoDrawView DrawView;
    public Button ChargeButton;

    public void SetData(BCEventView eventView, EventData data, Dictionary<string, object> detail, BCEventTabView tab)
    {
        data.Update(detail);
        DrawView.SetData(data, tab);
        DrawView.OnClickAction = eventView.OnClickMileStone;
        ChargeButton.gameObject.SetActive(data.MileStones.TrueForAll(x => x.Status == EnumMilestoneStatus.None));
        ChargeButton.AddClickListener(GetType().Name, eventView.OnClickCharge);
    }
}
