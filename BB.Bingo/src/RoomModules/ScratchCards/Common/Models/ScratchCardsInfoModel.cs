/*
 * Holds the read-only data of one scratch card, with its expiry converted once from a timestamp at
 * construction.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.SaveUpGame;
using BB.Features.ScratchCards.Models;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.ScratchCards.Common.Models
{
    class ScratchCardsInfoModel
    {
        public readonly SaveUpGameType GameType;
        public readonly ScratchCardsCardType CardType;
        public readonly int Id;
        public readonly int ThemeId;
        public readonly int TotalPoints;
        public readonly System.DateTime ExpirationDate;
        public readonly PreRoundWidgetType WidgetType;

        public ScratchCardsInfoModel(SaveUpGameType gameType, int id, int themeId, int totalPoints,
            ScratchCardsCardType cardType, long expirationTimestamp, PreRoundWidgetType widgetType)
        {
            GameType = gameType;
            Id = id;
            ThemeId = themeId;
            TotalPoints = totalPoints;
            CardType = cardType;
            WidgetType = widgetType;
            // Converted once here; IsExpired compares against this stored value.
            ExpirationDate = expirationTimestamp.ToDateTime();
        }

        /// <summary>
        /// Evaluated against Time.Now on each read; a card already counts as expired at the exact
        /// expiration instant.
        /// </summary>
        public bool IsExpired => ExpirationDate <= Time.Now;
    }
}
