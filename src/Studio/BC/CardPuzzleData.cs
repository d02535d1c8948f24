/*
 * Holds one puzzle shop's config: shop id, name and description keys, icon, and its cards keyed by
 * card id. Parse reads the top-level fields and turns each entry of the "items" list into a
 * CardPuzzleChildData. CardPuzzleView later filters these cards by the ids a server response
 * lists.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class CardPuzzleData
    {
        public int ShopId;
        public string Name;
        public string Desc;
        public string IconAsset2d;
        /// <summary>
        /// Starts empty, so a shop without items still gives callers a usable dictionary.
        /// </summary>
        public Dictionary<int, CardPuzzleChildData> childItemDict = new Dictionary<int, CardPuzzleChildData>();

        public CardPuzzleData Parse(Dictionary<string, object> Data)
        {
            this.ShopId = Utils.Get<int>(Data, "shop_id");
            this.Name = Utils.Get<string>(Data, "name");
            this.Desc = Utils.Get<string>(Data, "desc");
            this.IconAsset2d = Utils.Get<string>(Data, "asset2d");
            List<object> itemList = Utils.Get<List<object>>(Data, "items");
            // With no items, childItemDict stays empty, and CardPuzzleView lists no cells.
            if (itemList != null && itemList.Count > 0)
            {
                // A fresh dictionary means a second Parse on the same object does not keep cards
                // from the first.
                this.childItemDict = new Dictionary<int, CardPuzzleChildData>();
                // Each list element is cast to a string-keyed dictionary; an element of any other
                // type throws InvalidCastException.
                foreach (Dictionary<string, object> item in itemList)
                {
                    CardPuzzleChildData cardPuzzleChildData = new CardPuzzleChildData().Parse(item);
                    // Duplicate ids do not throw: a later item with the same id replaces the
                    // earlier one.
                    if (!this.childItemDict.ContainsKey(cardPuzzleChildData.id))
                    {
                        this.childItemDict.Add(cardPuzzleChildData.id, cardPuzzleChildData);
                    }
                    else
                    {
                        this.childItemDict[cardPuzzleChildData.id] = cardPuzzleChildData;
                    }
                }
            }
            return this;
        }
    }
}
