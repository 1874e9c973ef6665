/*
 * Immutable inputs for one power-up controller: which power-up runs, its charger, the cards it
 * acts on and whether it was released automatically. The base controller exposes these through
 * protected properties, and SendCardsUpdateRequest copies the auto-release flag onto every
 * outgoing request.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PowerUps.RoundBadge;
using BB.Features.PowerUps.Models;

namespace BB.Bingo.RoomBasis.PowerUps.Common
{
    internal class PowerUpControllerParameters
    {
        public readonly PowerUpType Type;
        public readonly IPowerUpCharger Charger;
        public readonly IReadOnlyCollection<IBingoCard> Cards;
        public readonly bool IsPowerUpAutoReleased;

        public PowerUpControllerParameters(
            PowerUpType type,
            IPowerUpCharger charger,
            IReadOnlyCollection<IBingoCard> cards,
            bool isPowerUpAutoReleased)
        {
            Type = type;
            Charger = charger;
            Cards = cards;
            IsPowerUpAutoReleased = isPowerUpAutoReleased;
        }
    }
}
