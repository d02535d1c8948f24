/*
 * PK waiting-room popup. SetData fills the room from a server snapshot and from the PK config
 * chosen by BCPKController.Api.PKID: player count, entry fee, start countdown, reward tiers and
 * the user list. UserJoinWaiting and UserLeftWaiting then edit ListUser, update the count and
 * reload the scroller. Update runs the countdown while _isStart is set. Closing leaves PK and
 * hides the popup.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using Studio.BC;
using System;
using System.Linq;
using UnityEngine;
using WELRALIX.DynamicScroller;

namespace Studio.BC
{
    public class BCPKWaitingRoomView : MonoBehaviour, IDynamicScrollerDelegate
    {
        public Text2 PlayerCountText;
        public Text2 FeeText;
        public BCDynamicImage CurrencyImage;
        public DynamicScroller Scroller;
        public BCPKWaitingRoomItem PrefabItem;
        public Button CloseButton;
        public Button HelpButton;
        public Text2 StartText;
        public BCPKWaitingRoomPriceView PriceView;

        private int _currentPlayer = 0;
        private int _totalPlayer = 0;
        private long _requireFee = 0;
        private float _timeLeft = 0;
        private Currency _requireFeeCurrency;
        private bool _isStart = false;

        private List<BCPKWaitingRoomUserData> _listUser;

        private float _cellHeight = 0;


        private void Awake()
        {
            _cellHeight = PrefabItem.GetComponent<RectTransform>().rect.size.y;
            PrefabItem.gameObject.SetActive(value: false);
            Scroller.Delegate = this;

            BCUtils.AddClickListener(CloseButton, GetType().Name, OnCloseButtonClick);
            BCUtils.AddClickListener(HelpButton, GetType().Name, OnHelpButtonClick);
        }

        private void Update()
        {
            if (_isStart)
            {
                // At zero the countdown just stops. Nothing else is triggered here, and the last
                // shown value stays.
                if (_timeLeft <= 0f)
                {
                    _isStart = false;
                }
                else
                {
                    // The display truncates, so a start time of 10 shows "9" right after the first
                    // frame.
                    _timeLeft -= Time.deltaTime;
                    StartText.SetLocalize("ID_GUI_PK_ROOM_START", ((int)(_timeLeft)).ToString());
                }
            }
        }

        public void SetData(Dictionary<string, object> data)
        {
            _isStart = true;

            // The config entry for the current PKID supplies the seat total, fee, fee currency and
            // price pool.
            BCPKData pkData = BCCache.Api.DataConfig.PKData[BCPKController.Api.PKID];

            List<object> playerInfo = Utils.Get<List<object>>(data, "playerinfo");
            // The join count comes from the snapshot; later join or leave events update it with
            // the list.
            _currentPlayer = playerInfo.Count;
            _totalPlayer = pkData.UserPerMatch;
            PlayerCountText.SetLocalize("ID_GUI_PK_ROOM_JOIN_COUNT", _currentPlayer.ToString(), _totalPlayer.ToString());
            
            _requireFee = pkData.Fee;
            _requireFeeCurrency = (Currency)pkData.FeeType;
            FeeText.SetLocalize("ID_GUI_PK_ROOM_JOIN_REQUIRE", _requireFee.ToString());
            CurrencyImage.Type = EnumDynamicImageType.Currency;
            // The currency is cast to int, so the sprite name uses its number: a value of 1 gives
            // "h_icon_1".
            CurrencyImage.SetImage("h_icon_" + (int)_requireFeeCurrency);

            // The server sends whole seconds, which are stored as a float to count down.
            _timeLeft = Utils.Get<int>(data, "timeLeft");
            StartText.SetLocalize("ID_GUI_PK_ROOM_START", ((int)(_timeLeft)).ToString());

            Dictionary<int, BCPKPriceData> priceData = BCCache.Api.DataConfig.PKData[BCPKController.Api.PKID].PricePool;
            PriceView.SetData(priceData, _requireFeeCurrency);

            //Reset cho wait
            ListUser.Clear();

            // ListUser was emptied above, so a repeated snapshot rebuilds the list and does not
            // append to it.
            List<object> listPlayer = Utils.Get<List<object>>(data, "playerinfo");
            foreach (var item in listPlayer)
            {
                BCPKWaitingRoomUserData user = new BCPKWaitingRoomUserData().Parse((Dictionary<string, object>)item);
                ListUser.Add(user);
            }

            Scroller.ReloadData();
        }

        public void UserLeftWaiting(Dictionary<string, object> data)
        {
            int userLeftID = Utils.Get<int>(data, "UserID");

            // A leave event for a user who is not in the list is ignored and changes nothing.
            BCPKWaitingRoomUserData leftUser = ListUser.Find(x => x.UserID == userLeftID);
            if (leftUser == null)
            {
                return;
            }

            ListUser.Remove(leftUser);
            _currentPlayer = ListUser.Count;
            PlayerCountText.SetLocalize("ID_GUI_PK_ROOM_JOIN_COUNT", _currentPlayer.ToString(), _totalPlayer.ToString());
            Scroller.ReloadData();
        }

        public void UserJoinWaiting(Dictionary<string, object> data)
        {
            int userID = Utils.Get<int>(data, "UserID");
            // A join for a UserID that is already listed is ignored, so a repeated event does not
            // count twice.
            bool found = ListUser.Any(x => x.UserID == userID);
            if (found)
            {
                return;
            }

            // The join event dictionary itself is parsed as the user, whereas SetData parses each
            // playerinfo entry.
            BCPKWaitingRoomUserData user = new BCPKWaitingRoomUserData().Parse(data);
            ListUser.Add(user);
            _currentPlayer = ListUser.Count;
            PlayerCountText.SetLocalize("ID_GUI_PK_ROOM_JOIN_COUNT", _currentPlayer.ToString(), _totalPlayer.ToString());
            Scroller.ReloadData();
        }

        public void OnCloseButtonClick()
        {
            BCPKController.Api.Leave();
            BCViewHelper.Api.Popup.Hide("PKWaitingRoomView");
        }

        public void OnHelpButtonClick()
        {
            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_PK_ROOM_HELP"));
        }

        public List<BCPKWaitingRoomUserData> ListUser
        {
            get
            {
                if (_listUser == null)
                {
                    _listUser = new List<BCPKWaitingRoomUserData>();
                }
                return _listUser;
            }
        }

        #region DynamicScrollView Delegate

        public int GetCellCount(DynamicScroller scroller)
        {
            return ListUser.Count;
        }

        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            return _cellHeight;
        }

        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            // Reused cells get fresh data on every request, which is why the cell's SetData resets
            // every label.
            var cellView = scroller.GetCellView(PrefabItem, dataIndex) as BCPKWaitingRoomItem;
            cellView.SetData(ListUser[dataIndex]);
            return cellView;
        }

        #endregion
    }
}
