/*
 * Shows one puzzle card as a scroller cell. SetData takes a CardPuzzleChildData and checks its
 * display parts. A Suite card shows the first common reward of the suite named by its value; any
 * other type shows its own sprite and a name built from type and value. The Use button relays
 * clicks to OnClickAction, and the getters give CardPuzzleView the card's fields, with defaults
 * when no data is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Studio.BC
{
    public class CardPuzzleItemView : WELRALIX.DynamicScroller.DynamicScrollerCellView
    {
        public ImageUIHelper CardAsset2d;
        public BCItemView ItemView;
        public Text2 Name;
        public Text2 Desc;
        public Button UseButton;

        public CardPuzzleChildData PuzzleData;
        public ItemData PuzzleItemData;
        public System.Action<CardPuzzleItemView> OnClickAction;

        public void SetData(CardPuzzleChildData Data)
        {
            // Data is stored before the checks, so the getters work even when a missing display
            // part stops the method early.
            this.PuzzleData = Data;
            // A recycled cell drops the item of the card it showed before.
            this.PuzzleItemData = null;
            // A missing card image, name or description logs and returns before the Use button is
            // wired. A missing ItemView only logs, and a Suite card would then fail at ItemView.
            if (this.CardAsset2d == null)
            {
                DebugX.Log("Card Asset2d object is null");
                return;
            }
            if (this.ItemView == null)
            {
                DebugX.Log("Item Asset2d object is null");
            }
            if (this.Name == null)
            {
                DebugX.Log("Name text object is null");
                return;
            }
            if (Desc == null)
            {
                DebugX.Log("Desc text object is null");
                return;
            }

            PuzzleItemType type = this.PuzzleData.card_type;
            switch (type)
            {
                // For Suite cards, value is the suite id. PuzzleItemData being non-null is what
                // CardPuzzleView later uses to word its confirm message as an item reward.
                case PuzzleItemType.Suite:
                    {
                        List<ItemData> suiteCommonItemDatas = BCCache.Api.DataConfig.GetSuiteCommonRewards(this.PuzzleData.value);
                        if (suiteCommonItemDatas == null || suiteCommonItemDatas.Count <= 0)
                        {
                            // With no rewards configured for the suite, the cell keeps whatever
                            // display it had and gets no click wiring.
                            DebugX.Log($"Missing Suite common ID: { this.PuzzleData.value}");
                            return;
                        }
                        this.PuzzleItemData = suiteCommonItemDatas[0];
                        CardAsset2d.gameObject.SetActive(false);
                        ItemView.gameObject.SetActive(true);
                        ItemView.SetData(true, PuzzleItemData, true, false, true);
                        Name.SetLocalize(PuzzleItemData.GetItemLocID());
                        Desc.SetLocalize("ID_GUI_CARD_PUZZLE_DESC", PuzzleData.puzzle_require.ToString());
                    }
                    break;
                default:
                    {
                        ItemView.gameObject.SetActive(false);
                        CardAsset2d.gameObject.SetActive(true);
                        CardAsset2d.SetSprite(this.PuzzleData.asset2d);
                        // The name key takes the enum name and the value as tokens, for example a
                        // type name with the value 50.
                        Name.SetLocalize("ID_GUI_CARD_PUZZLE_NAME", this.PuzzleData.card_type.ToString(), this.PuzzleData.value.ToString());
                        Desc.SetLocalize("ID_GUI_CARD_PUZZLE_DESC", this.PuzzleData.puzzle_require.ToString());
                    }
                    break;
            }

            if (this.UseButton != null)
            {
                // The lambda reads OnClickAction at click time, so CardPuzzleView can set the
                // handler after SetData returns.
                BCUtils.AddClickListener(UseButton, "Card Puzzle", new System.Action(() => { this.OnUseButtonClick(); }));
            }

        }

        public void OnUseButtonClick()
        {
            if (this.OnClickAction == null)
            {
                return;
            }
            this.OnClickAction(this);
        }

        /// <summary>
        /// The getters return -1, or NONE for the type, when no card has been set.
        /// </summary>
        public int GetItemID()
        {
            if (PuzzleData != null)
            {
                return PuzzleData.id;
            }
            return -1;
        }

        public int GetItemValue()
        {
            if (PuzzleData != null)
            {
                return PuzzleData.value;
            }
            return -1;
        }

        public PuzzleItemType GetItemCardType()
        {
            if (PuzzleData != null)
            {
                return PuzzleData.card_type;
            }
            return  PuzzleItemType.NONE;
        }

        public int GetItemRequirement()
        {
            if (PuzzleData != null)
            {
                return PuzzleData.puzzle_require;
            }
            return -1;
        }
    }
}
