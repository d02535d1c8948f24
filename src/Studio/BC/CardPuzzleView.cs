/*
 * Shows the puzzle cards the server lists for one shop and lets the player redeem them. SetData
 * stores the shop config and the owned quantity, keeps only the config cards whose ids appear in
 * the response, and reloads the scroller. As the scroller's delegate, this class binds recycled
 * CardPuzzleItemView cells to list entries. A cell's Use click opens a confirm box, calls
 * CardPuzzleUse on the game controller, and handles the returned error code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WELRALIX.DynamicScroller;

namespace Studio.BC
{
    public class CardPuzzleView : MonoBehaviour, IDynamicScrollerDelegate
    {
        #region Inspector Fields
        public Text2 NoteTxt;
        public Text2 TitleTxt;
        public ImageUIHelper PuzzleIcon;
        public Text2 CardPuzzleQuantityTxt;
        public Button CloseButton;
        public DynamicScroller Scroller;
        public CardPuzzleItemView PrefabItem;
        #endregion

        #region private fields
        private CardPuzzleData _configData;
        private int _quantity;
        private List<CardPuzzleChildData> _cardPuzzleListData;
        /// <summary>
        /// Measured once from the prefab in Awake; every row uses this same height.
        /// </summary>
        private float _cellHeight;
        #endregion

        public List<CardPuzzleChildData> CardPuzzleListData
        {
            get
            {
                if (_cardPuzzleListData == null)
                {
                    _cardPuzzleListData = new List<CardPuzzleChildData>();
                }
                return _cardPuzzleListData;
            }
        }

        public int GetCellCount(DynamicScroller scroller)
        {
            return CardPuzzleListData.Count;
        }
        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            return _cellHeight;
        }
        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            // The scroller may return a recycled cell, so it is re-bound and its handler
            // reassigned on every request.
            CardPuzzleItemView cellView = scroller.GetCellView(this.PrefabItem, dataIndex) as CardPuzzleItemView;
            cellView.SetData(CardPuzzleListData[dataIndex]);
            cellView.OnClickAction = OnClickUse;
            return cellView;
        }
        void Awake()
        {
            // The prefab's height is read before the prefab is hidden, and the prefab then serves
            // only as a template. Setting the delegate here lets the scroller query counts and
            // cells.
            _cellHeight = this.PrefabItem.GetComponent<RectTransform>().rect.size.y;
            PrefabItem.gameObject.SetActive(false);
            Scroller.Delegate = this;
            BCUtils.AddClickListener(CloseButton, "Card_Puzzle_View", new System.Action(OnCloseButtonClick));
        }

        public void SetData(Dictionary<string, object> dataResponse, CardPuzzleData configData)
        {
            if (configData != null)
            {
                _configData = configData;
                // The owned quantity is kept locally so that successful uses can lower it without
                // a new response.
                _quantity = Utils.Get<int>(dataResponse, "quantity");
                List<object> itemList = Utils.Get<List<object>>(dataResponse, "items");
                List<int> itemIDList = new List<int>();
                // Each element is unboxed to int, so the response ids must arrive as boxed ints; a
                // long or string element throws InvalidCastException.
                foreach (int itemID in itemList)
                {
                    itemIDList.Add(itemID);
                }
                if (this.TitleTxt != null)
                {
                    this.TitleTxt.SetLocalize(configData.Name);
                }
                if (this.NoteTxt != null)
                {
                    this.NoteTxt.SetLocalize(configData.Desc);
                }
                if (this.PuzzleIcon != null)
                {
                    this.PuzzleIcon.SetSprite(configData.IconAsset2d);
                }
                if (this.CardPuzzleQuantityTxt != null)
                {
                    this.CardPuzzleQuantityTxt.text = _quantity.ToString();
                }
                // The filtered list follows the config dictionary's order, not the response order.
                // With config cards 1, 2 and 3 and a response listing 3 and 1, the list is 1 then
                // 3.
                _cardPuzzleListData = new List<CardPuzzleChildData>();
                foreach (var item in configData.childItemDict.Values)
                {
                    if (itemIDList.Contains(item.id))
                    {
                        CardPuzzleListData.Add(item);
                    }
                }
                Scroller.ReloadData(true);
            }
            else
            {
                // Without config data, the player sees a failure message and the popup closes.
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_FAILED_SHOW"));
                this.OnCloseButtonClick();
            }
        }

        public void OnCloseButtonClick()
        {
            BCViewHelper.Api.Popup.Hide("CardPuzzleView");
        }

        public void OnClickUse(CardPuzzleItemView itemView)
        {
            if (itemView != null)
            {

                string message = string.Empty;
                // Confirm texts take three tokens: a plain card uses type, value and requirement;
                // an item card uses quantity, localized item name and requirement.
                string[] messageParam = new string[3];
                if (itemView.PuzzleItemData == null)
                {
                    message = "ID_GUI_CARD_PUZZLE_CONFIRM";
                    messageParam = new string[] { itemView.GetItemCardType().ToString(), itemView.GetItemValue().ToString(), itemView.GetItemRequirement().ToString() };
                }
                else
                {
                    message = "ID_GUI_CARD_PUZZLE_CONFIRM_ITEM";
                    messageParam = new string[] {
                    itemView.PuzzleItemData.Quantity.ToString(),
                    LanguageManager.api.GetKey(itemView.PuzzleItemData.GetItemLocID()),
                    itemView.GetItemRequirement().ToString()
                    };
                }
                BCViewHelper.Api.ShowConfirmBox(LanguageManager.api.GetKey(message, messageParam), () =>
                {
                    // The loading overlay stays up until the server callback runs.
                    BCViewHelper.Api.ShowLoading();
                    BCGameController.Api.CardPuzzleUse((Dictionary<string, object> dataResponse) =>
                    {
                        BCViewHelper.Api.HideLoading();
                        int code = Utils.Get<int>(dataResponse, "ec");
                        if (code == 0)//thành công
                        {
                            // On success, only the local count drops by the card's requirement,
                            // for example 12 - 5 = 7; the card list is not reloaded.
                            _quantity -= itemView.GetItemRequirement();
                            if (CardPuzzleQuantityTxt != null)
                            {
                                this.CardPuzzleQuantityTxt.text = _quantity.ToString();
                            }
                            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_SUCCESS"));
                        }
                        else if (code == 191)
                        {
                            // For ec 191 the code shows the out-of-date message. Only for shop 85
                            // does it also clear the config flag for the puzzle card button.
                            if (_configData.ShopId == 85)
                            {
                                BCConfig.Api.isShowPuzzleCardButton = false;
                            }
                            BCGameController.Api.ShowCardPuzzle(false);
                            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_OUTOFDATE"));
                        }
                        else
                        {
                            // The request sends the shop id and the card id.
                            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_FAILED"));
                        }
                    }, this._configData.ShopId, itemView.GetItemID());
                });
            }
            else
            {
                // A null cell gives the same failure message and closes the popup.
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_FAILED"));
                this.OnCloseButtonClick();
            }

        }

    }
}
