using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup ("UserInfoFullView") with the player's own info, opened on one feature tab.
/// </summary>
public class BCUserInfoFullView : MonoBehaviour
{
    public BCAvatarView AvatarView;
    public Text txtName;
    public Text txtLevel;
    public Text txtVip;
    public Text txtGold;
    public Text txtGem;

    /// <summary>
    /// EnumFeature.UserInfo shows the nick, level, VIP level, gold, gems and avatar of the player's
    /// model.
    /// </summary>
    public void OpenFeature(EnumFeature feature)
    {
        switch (feature)
        {
            case EnumFeature.UserInfo:
                PlayerInfoBase info = BCModel.Api.Player.InfoBase;
                AvatarView.SetData(new PlayerBaseInfo { Avatar = info.Avatar, AvatarBorder = info.AvatarBorder, Nick = info.Nick, VIPLevel = info.VIPLevel });
                txtName.text = info.Nick;
                txtLevel.text = info.Level.ToString();
                txtVip.text = LanguageManager.api.GetKey("ID_GUI_VIP_N", info.VIPLevel.ToString());
                txtGold.text = info.Gold.ToMoneyFormat();
                txtGem.text = info.Gem.ToMoneyFormat();
                break;
        }
    }

    public void OnClickClose()
    {
        BCViewHelper.Api.Popup.Hide("UserInfoFullView");
    }
}
