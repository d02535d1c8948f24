/*
 * Shows the VIP info popup. Open fills the player's current and next VIP level, the experience bar
 * and an optional required-experience note. It then loads every configured VIP tier into a list
 * and displays the first one. Next and Previous step through that list with wraparound, locating
 * the shown tier through currentVip. The charge button opens the diamond purchase view, and back
 * or close hides the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCVipInfoView : BaseView
    {
        #region Edit In Inspector

        public GameObject iconVip2;
        public Text txtVip1;
        public Text txtVip2;
        public Text2 txtRequired;
        public Slider sliderExp;
        public Text txtExp;
        public Button btnUse;

        public BCDynamicImage GunImage;
        public Text2 txtGunName;
        public Text2 txtGunSkill;
        public Text2 txtGunUnlock;
        public Text2 txtGunBounce;

        public Text2 txtVipN;
        public Text2 txtVipDesc;


        public Button btnNext;
        public Button btnPrevious;
        public Button btnCharge;
        public Studio.BCChargeView Charge;
        #endregion

        #region Properties

        private List<VipItemData> _items;

        /// <summary>
        /// Created on first use, so Open and the navigation handlers never see a null list.
        /// </summary>
        private List<VipItemData> items
        {
            get
            {
                if (_items == null)
                    _items = new List<VipItemData>();
                return _items;
            }
        }

        private VipItemData currentVip;

        #endregion

        #region Unity Methods
        void Awake()
        {
            sliderExp.interactable = false;
            BCUtils.AddClickListener(btnNext, GetType().Name, OnClickNext);
            BCUtils.AddClickListener(btnPrevious, GetType().Name, OnClickPrevious);
            BCUtils.AddClickListener(btnCharge, GetType().Name, OnClickCharge);
            BCUtils.AddClickListener(btnUse, GetType().Name, OnClickUse);
        }

        #endregion

        #region Methods
        public void Open(int vipExpRequire)
        {
            // A positive requirement shows the note with the amount and the level it unlocks, the
            // player's VIP level plus one; zero or less hides it.
            if (vipExpRequire > 0)
            {
                txtRequired.gameObject.SetActive(true);
                txtRequired.SetTokens(Utils.ToQuantityFormat(vipExpRequire, false), (BCModel.Api.Player.InfoBase.VIPLevel + 1).ToString());
            }
            else
            {
                txtRequired.gameObject.SetActive(false);
            }
            // Rebuilt on every Open from the config dictionary's values, in that collection's
            // enumeration order.
            items.Clear();
            items.AddRange(BCCache.Api.DataConfig.VipInfo.Values);

            // Browsing always starts at the first listed tier, whatever the player's level; the
            // config needs at least one entry, or this index throws.
            SetData(items[0]);
            int vipLevel = BCModel.Api.Player.InfoBase.VIPLevel;
            VipItemData vip1 = items.Find(x => x.Level == vipLevel);
            VipItemData vip2 = items.Find(x => x.Level == vipLevel + 1);
            // When no tier exists for the next level, the player is at the top, and the next-level
            // label and icon are hidden.
            if (vip2 == null)
            {
                txtVip2.gameObject.SetActive(false);
                iconVip2.gameObject.SetActive(false);
            }
            else
            {
                txtVip2.gameObject.SetActive(true);
                iconVip2.gameObject.SetActive(true);
                txtVip2.text = (vipLevel + 1).ToString();

            }
            txtVip1.text = vipLevel.ToString();

            txtExp.text = BCModel.Api.Player.InfoBase.VIPExp + "/" + BCModel.Api.Player.InfoBase.VipLevelTotalExp;
            // The cast to float gives a fraction instead of integer division: 300 of 1000
            // experience fills the slider to 0.3.
            sliderExp.value = (float)BCModel.Api.Player.InfoBase.VIPExp / BCModel.Api.Player.InfoBase.VipLevelTotalExp;
        }

        private void SetData(VipItemData data)
        {
            currentVip = data;
            // Gun ID 0 means the tier has no gun, so its image and name are hidden; the name key
            // and image are still set.
            GunImage.gameObject.SetActive(data.Gun.ID != 0);
            txtGunName.gameObject.SetActive(data.Gun.ID != 0);
            txtGunName.SetLocalize("ID_ITEM_GUN_NAME_" + data.Gun.ID);
            GunImage.SetImage(data.Gun.Asset);

            txtVipN.SetLocalize("ID_GUI_VIP_N", data.Level.ToString());
            // The tier's description key is localized with its own parameter list as tokens.
            txtVipDesc.SetLocalize(data.Desc, data.LocParams.ToArray());
        }

        private void OnClickUse()
        {

        }
        private void OnClickCharge()
        {
            Studio.BC.BCSound.Api.PlaySound("button3");

            BCGameController.Api.ShowGemView(EnumChargeUnit.Diamond);
        }

        private void OnClickNext()
        {
            // Wraps forward: with 5 tiers, index 4 goes to 0. If currentVip is not found,
            // FindIndex gives -1 and the result is 0.
            int index = items.FindIndex(x => x.Equals(currentVip));
            if (index >= items.Count - 1)
                index = 0;
            else
                index += 1;
            SetData(items[index]);
        }

        private void OnClickPrevious()
        {
            // Wraps backward: index 0, or -1 when not found, goes to the last tier.
            int index = items.FindIndex(x => x.Equals(currentVip));
            if (index > 0)
                index -= 1;
            else
                index = items.Count - 1;
            SetData(items[index]);
        }

        public void OnClickClose()
        {
            BCViewHelper.Api.PopupNotify.Hide("VipInfoView");
        }

        /// <summary>
        /// Runs the base back handling first, then hides this popup by its name.
        /// </summary>
        public override void OnBackFunction()
        {
            base.OnBackFunction();
            OnClickClose();
        }
        #endregion
    }
}
