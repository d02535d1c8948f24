/*
 * Shows one avatar choice as a scroller cell. SetData(Asset2dData) stores the id and asset and
 * picks what to draw: the account's Facebook picture, or a configured image. It names the button
 * after the asset and sends clicks to OnClickAction with the cell itself. Every SetData hides the
 * selection tick, and only EnableSelected shows it again.
 */
using UnityEngine;
using WELRALIX.DynamicScroller;
using UnityEngine.UI;
using System;

namespace Studio.BC
{
    public class BCAvatarCellView : DynamicScrollerCellView
    {

        #region Public Fields
        public BCDynamicImage Image;
        public GameObject goTick;
        public Button SelectButton;

        public Action<BCAvatarCellView> OnClickAction;
        [HideInInspector]
        public string id;
        private string asset;
        #endregion

        #region Custom Methods
        public void SetData(string id, string asset)
        {
            this.id = id;
            this.asset = asset;
            goTick.gameObject.SetActive(false);
            // The Facebook branch is taken only when this cell's id matches the logged-in
            // account's FBId; a null id would throw at Equals.
            if (id.Equals(BCModel.Api.AccountInfo.FBId))
            {
                Image.SetFacebookAvatar(BCModel.Api.AccountInfo.FBId);
            }
            else
            {
                Image.SetImage(asset);
            }
        }
        public void SetData(Asset2dData data)
        {
            SetData(data.Id, data.Asset);
            SelectButton.name = data.Asset;
            BCUtils.AddClickListener(SelectButton, "ChangeAvatar", OnClickMe);
        }
        public void OnClickMe()
        {
            if (OnClickAction != null)
                OnClickAction(this);
        }

        public void EnableSelected(bool isEnable)
        {
            goTick.gameObject.SetActive(isEnable);
        }

        #endregion

    }
}
