/*
 * Holds a user's round settings and the power-ups used in that round. A doubling flag reports true
 * once its power-up appears in UsedPowerUps at least once.
 */
namespace BB.Bingo.Room.Round.Common.Models
{
    using System.Collections.Generic;
    using System.Linq;
    using RoomBasis.BingoCards.Card.Common.Models;
    using Features.PowerUps.Models;

    internal class UserRoundModel
    {
        public readonly BingoRoundDataModel RoundConfig;
        public readonly List<PowerUpType> UsedPowerUps = new List<PowerUpType>();
        public int GoodBingosAmount;

        public UserRoundModel(BingoRoundDataModel roundConfig)
        {
            RoundConfig = roundConfig;
        }

        public bool IsDoublePayoutActive => UsedPowerUps.Any(p => p == PowerUpType.DoublePayout);
        public bool IsDoubleXpActive => UsedPowerUps.Any(p => p == PowerUpType.DoubleXp);
    }
}
