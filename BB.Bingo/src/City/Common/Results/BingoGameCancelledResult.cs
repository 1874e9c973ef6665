/*
 * Result for a cancelled bingo game, used only through its shared Default instance because the
 * constructor is private.
 */
namespace BB.Bingo.City.Common.Results
{
    public class BingoGameCancelledResult : BingoGameResultBase
    {
        public static readonly BingoGameCancelledResult Default = new BingoGameCancelledResult();

        private BingoGameCancelledResult() { }
    }
}
