/*
 * Sets up a menu button from BCCentralViewData in one of two ways. SetUpCenterButtonData loads an
 * icon prefab asynchronously, puts it first under the Feature object, gives its Spine graphic a
 * language-specific texture, and only then shows or hides the button. SetUpBottomButtonData works
 * synchronously on an IconTrans already assigned in the inspector, sizing it and setting its
 * sprite. Both read data.Size, once as a scale and once as a size.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace Studio.BC
{
    public class BCCentralButtonController : MonoBehaviour
    {
        public int ID;
        public Text Text;
        public RectTransform IconTrans;
        public BCButtonFeature Feature;
        public Texture vnTexture;
        public Texture engTexture;

        public void SetUpCenterButtonData(BCCentralViewData data)
        {
            ID = data.ID;
            if (Text != null && data.Localize.Length > 0)
            {
                Text.text = LanguageManager.api.GetKey(data.Localize);
            }

            // Everything in this callback runs only after the prefab has loaded, so until then the
            // button keeps its previous active state and icon.
            BCCache.Api.GetButtonPrefabAsync(data.IconName, (prefab) =>
            {
                var goIcon = GameObject.Instantiate(prefab);
                goIcon.transform.SetParent(Feature.gameObject.transform);
                goIcon.transform.SetAsFirstSibling();
                SkeletonGraphic skeletonGraphic = goIcon.GetComponent<SkeletonGraphic>();
                // Only the "vn" language gets vnTexture; every other language setting gets
                // engTexture.
                if (BCConfig.Api.M_Language == "vn")
                {
                    skeletonGraphic.material.mainTexture = vnTexture;
                }
                else
                {
                    skeletonGraphic.material.mainTexture = engTexture;
                }
                IconTrans = goIcon.GetComponent<RectTransform>();
                IconTrans.anchoredPosition = Vector2.zero;

                LimitFunctionData limitGamePlay = BCCache.Api.DataConfig.LimitFunction.Find(x => x.Type == EnumLimitFunctionType.MiniGame);
                // Scale is applied only when the player's level reaches both the MiniGame and the
                // NonBattle unlock levels and neither function is hidden. For example, with unlock
                // levels 10 and 15, a level-12 player keeps the prefab's own scale.
                bool isShowMinigame = BCModel.Api.Player.InfoBase.Level >= limitGamePlay.LevelUnlock && limitGamePlay.hiddenType != HiddenType.hidden;
                LimitFunctionData limitNonBattle = BCCache.Api.DataConfig.LimitFunction.Find(x => x.Type == EnumLimitFunctionType.NonBattle);
                bool isShowNonBattle = BCModel.Api.Player.InfoBase.Level >= limitNonBattle.LevelUnlock && limitNonBattle.hiddenType != HiddenType.hidden;
                if (isShowMinigame && isShowNonBattle)
                {
                    IconTrans.localScale = data.Size;
                }

                this.gameObject.SetActive(data.IsEnable);
            });
        }

        public void SetUpBottomButtonData(BCCentralViewData data)
        {
            ID = data.ID;
            if (Text != null && data.Localize.Length > 0)
            {
                Text.text = LanguageManager.api.GetKey(data.Localize);
            }
            // IconTrans must already be set for bottom buttons; unlike the center path, nothing
            // here creates it.
            IconTrans.sizeDelta = data.Size;
            if (data.Asset2d.Length > 0)
            {
                IconTrans.gameObject.GetComponent<ImageUIHelper>().SetSprite(data.Asset2d);
            }

            gameObject.SetActive(data.IsEnable);
        }
    }
}
