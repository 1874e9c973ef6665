/*
 * Empty abstract base that the bingo game result classes derive from.
 */
namespace BB.Bingo.City.Common.Results
{
    public abstract class BingoGameResultBase { }
}
