using System;
using Studio;
using UnityEngine;

/// <summary>
/// Tells that a gun or wing has expired; OnResetDefaultEquiment gets (equipment id, equipment
/// type) when the player goes back to the default one.
/// </summary>
public class BCEquipmentExpNotifyView : MonoBehaviour
{
    public Action<int, int> OnResetDefaultEquiment;
    public BCDynamicImage Image;
    public Text2 txtName;
    private int _equipmentId;
    private EQUIPMENT_TYPE _type;

    /// <summary>
    /// The expired gun's or wing's image and name.
    /// </summary>
    public void Init(int equipmentId, EQUIPMENT_TYPE type, bool canBuy)
    {
        _equipmentId = equipmentId;
        _type = type;
        var skins = BCCache.Api.DataConfig.Skins;
        var isGun = type == EQUIPMENT_TYPE.GUN;
        Image.SetImage(isGun ? skins.GetGunBaseOnGunID(equipmentId).Asset : skins.GetWingBaseOnWingID(equipmentId).Asset2d);
        txtName.SetLocalize((isGun ? "ID_ITEM_GUN_NAME_" : "ID_ITEM_WING_NAME_") + equipmentId);
    }

    /// <summary>
    /// The reset button: back to the default equipment, and the popup closes.
    /// </summary>
    public void OnClickResetDefault()
    {
        if (OnResetDefaultEquiment != null)
        {
            OnResetDefaultEquiment(_equipmentId, (int) _type);
        }
        BCViewHelper.Api.PopupNotify.Hide("EquipmentExpNotify", false);
    }
}
