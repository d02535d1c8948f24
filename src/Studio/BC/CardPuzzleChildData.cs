/*
 * Holds one card of a puzzle shop. Parse fills it from a dictionary whose keys are the field
 * names, casts card_type from an int to PuzzleItemType, and returns the same instance, so new
 * CardPuzzleChildData().Parse(d) builds and fills in one expression.
 */
namespace Studio.BC
{
    public class CardPuzzleChildData
    {
        public int id;
        public PuzzleItemType card_type;
        public int value;
        public string loc_id_name;
        public int puzzle_require;
        public string asset2d;
        public CardPuzzleChildData Parse(System.Collections.Generic.Dictionary<string, object> Data)
        {
            this.id = Utils.Get<int>(Data, "id");
            this.card_type = (PuzzleItemType)Utils.Get<int>(Data, "card_type");
            this.value = Utils.Get<int>(Data, "value");
            this.loc_id_name = Utils.Get<string>(Data, "loc_id_name");
            this.puzzle_require = Utils.Get<int>(Data, "puzzle_require");
            this.asset2d = Utils.Get<string>(Data, "asset2d");
            return this;
        }
    }
}
