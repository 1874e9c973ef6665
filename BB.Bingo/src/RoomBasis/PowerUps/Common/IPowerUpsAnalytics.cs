/*
 * Reports an impression of a power-up's ready indicator together with an indication count.
 */
using BB.Features.PowerUps.Models;

namespace BB.Bingo.RoomBasis.PowerUps.Common
{
    internal interface IPowerUpsAnalytics
    {
        void SendReadyIndicatorImpression(PowerUpType powerup, int indicationCount);
    }
}
