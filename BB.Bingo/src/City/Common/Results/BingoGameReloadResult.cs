/*
 * Result asking for a reload in a given game mode. It may carry the BingoGameException behind the
 * reload; the exception is null when omitted.
 */
using BB.Bingo.Common.Exception;
using BB.Features.City.Models;

namespace BB.Bingo.City.Common.Results
{
    public class BingoGameReloadResult : BingoGameResultBase
    {
        public readonly BingoGameMode GameMode;
        public readonly BingoGameException Exception;

        public BingoGameReloadResult(BingoGameMode gameMode, BingoGameException exception = default)
        {
            GameMode = gameMode;
            Exception = exception;
        }
    }
}
