/*
 * Immutable bundle of per-round power-up inputs: the cards, the charger settings read from the
 * round and the raw comma-separated power-up list.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;

namespace BB.Bingo.RoomBasis.PowerUps.Common
{
    internal class PowerUpRoundParameters
    {
        public readonly IReadOnlyCollection<IBingoCard> Cards;
        public readonly BingoPowerupChargerDataModel PowerUpsChargerConfig;
        public readonly BingoPowerupsDataModel PowerUpsData;
        public PowerUpRoundParameters(IReadOnlyCollection<IBingoCard> cards, BingoPowerupChargerDataModel powerUpsChargerConfig, BingoPowerupsDataModel powerUpsData)
        {
            PowerUpsData = powerUpsData;
            Cards = cards;
            PowerUpsChargerConfig = powerUpsChargerConfig;
        }
    }
}
