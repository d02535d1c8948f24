using System.Collections.Generic;
using Studio;

/// <summary>
/// The signed-in player, from GET_USER_INFO: "playerBase" holds the profile and resources,
/// "inventory" the items.
/// </summary>
public class PlayerInfo
{
    public bool IsInited;
    public PlayerInfoBase InfoBase = new PlayerInfoBase();
    public PlayerInventory Inventory = new PlayerInventory();

    public void Parse(Dictionary<string, object> data)
    {
        InfoBase.Parse(data.Get<Dictionary<string, object>>("playerBase"));
        Inventory.UpdateInventory(data);
        IsInited = true;
    }
}
