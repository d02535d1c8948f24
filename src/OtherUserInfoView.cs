using System.Collections.Generic;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup ("OtherUserInfo") with another battle player's info.
/// </summary>
public class OtherUserInfoView : MonoBehaviour
{
    public Image AvatarImage;
    public Text NickText;
    public Text LevelText;
    public Text GoldText;
    public Text VipText;

    /// <summary>
    /// The desk's nick, avatar and gold with the level and VIP level of GET_OTHER_USER_INFO.
    /// </summary>
    public void InitUserInfo(int userId, UserInDeskInfo info, Dictionary<string, object> data)
    {
        NickText.text = info.Nickname;
        GoldText.text = Utils.ToMoneyFormat(info.Gold);
        LevelText.text = Utils.Get<int>(data, "Level").ToString();
        VipText.text = "VIP " + Utils.Get<int>(data, "vip_level");
        var avatar = BCCache.Api.DataConfig.Asset2d[EnumDynamicImageType.Avatar].Find(x => x.Id == info.AvatarID);
        if (avatar != null)
        {
            BCResource.Api.LoadAsset2d(EnumDynamicImageType.Avatar, avatar.Asset, (sprite) => AvatarImage.sprite = sprite);
        }
    }

    public void OnClickClose()
    {
        BCViewHelper.Api.Popup.Hide("OtherUserInfo");
    }
}
