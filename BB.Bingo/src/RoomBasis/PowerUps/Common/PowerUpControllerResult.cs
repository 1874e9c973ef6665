/*
 * Immutable outcome of a power-up controller: the power-up type and whether it ended as Success or
 * Canceled.
 */
using BB.Features.PowerUps.Models;
using Telrania.BB.BingoClient.Ioc.Contract.Attributes;

namespace BB.Bingo.RoomBasis.PowerUps.Common
{
    internal class PowerUpControllerResult
    {
        public readonly PowerUpType PowerUpType;
        public readonly PowerUpResulType ResultType;

        public PowerUpControllerResult(PowerUpType powerUpType, PowerUpResulType resultType)
        {
            PowerUpType = powerUpType;
            ResultType = resultType;
        }
    }
}
