/*
 * Fills an avatar and a border from a PlayerBaseInfo using the configured Asset2d lists. The
 * avatar id is matched against the Avatar list, and if no entry matches, the id itself is passed
 * on as a Facebook avatar. The numeric border is turned into text and matched against the Border
 * list; with no match, the border image is left as it was.
 */
using UnityEngine;
namespace Studio.BC
{
    public class BCAvatarView : MonoBehaviour
    {
        public BCDynamicImage Border;
        public BCDynamicImage Avatar;

        public void SetData(PlayerBaseInfo data)
        {
            Asset2dData avatarData = BCCache.Api.DataConfig.Asset2d[EnumDynamicImageType.Avatar].Find(x => x.Id == data.Avatar);
            if (avatarData != null)
            {
                Avatar.SetImage(avatarData.Asset);
            }
            else
            {
                Avatar.SetFacebookAvatar(data.Avatar);
            }

            string borderId = data.AvatarBorder.ToString();
            Asset2dData borderData = BCCache.Api.DataConfig.Asset2d[EnumDynamicImageType.Border].Find(x => x.Id == borderId);
            if (borderData != null)
            {
                Border.SetImage(borderData.Asset);
            }
        }
    }
}
