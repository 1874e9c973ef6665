/*
 * Result for returning to the slots map, used only through its shared Default instance because the
 * constructor is private.
 */
namespace BB.Bingo.City.Common.Results
{
    public class BingoGameToSlotsMapResult : BingoGameResultBase
    {
        public static readonly BingoGameToSlotsMapResult Default = new BingoGameToSlotsMapResult();

        private BingoGameToSlotsMapResult() { }
    }
}
