/*
 * Immutable snapshot of one hidden-objects game: game and theme ids, hint and symbol balances, the
 * price of the active level, and a nullable expiration time. It is public, unlike most sibling
 * models, and is carried by the round, saga and finish models.
 */
using System;

namespace BB.Features.HiddenObjects.Common.Models
{
    public class GameDataModel
    {
        public readonly int GameId;
        public readonly int ThemeId;
        public readonly int HintsBalance;
        public readonly int SymbolsBalance;
        public readonly int ActiveLevelPrice;
        public readonly DateTime? ExpirationTime;

        public GameDataModel(
            int gameId,
            int themeId,
            int hintsBalance,
            int symbolsBalance,
            int activeLevelPrice,
            DateTime? expirationTime)
        {
            GameId = gameId;
            ThemeId = themeId;
            HintsBalance = hintsBalance;
            SymbolsBalance = symbolsBalance;
            ActiveLevelPrice = activeLevelPrice;
            ExpirationTime = expirationTime;
        }
    }
}
