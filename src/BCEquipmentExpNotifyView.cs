using System;
using UnityEngine;

/// <summary>
/// Tells that a gun or wing has expired; OnResetDefaultEquiment gets (equipment id, equipment
/// type) when the player goes back to the default one.
/// </summary>
public class BCEquipmentExpNotifyView : MonoBehaviour
{
    public Action<int, int> OnResetDefaultEquiment;

    public void Init(int equipmentId, EQUIPMENT_TYPE type, bool canBuy)
    {
        // TODO: battle
    }
}
