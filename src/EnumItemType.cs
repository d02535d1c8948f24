/// <summary>
/// Item types 0 to 7; ItemData names the five Resources types by their asset.
/// </summary>
public enum EnumItemType
{
    None,
    Consumable,
    SkillItem,
    ResourcesGold,
    ResourcesGem,
    ResourcesMedal,
    ResourcesTicket,
    ResourcesCharm
}
