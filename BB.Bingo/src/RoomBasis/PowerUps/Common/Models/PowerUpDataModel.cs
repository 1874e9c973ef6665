/*
 * Payload handed to the card communication service for a power-up update request. Only PowerUpType
 * is fixed at construction; the other fields start at false, 0 or null until set.
 */
using BB.Features.PowerUps.Models;
using JetBrains.Annotations;

namespace BB.Bingo.RoomBasis.PowerUps.Common.Models
{
    internal class PowerUpDataModel
    {
        public readonly PowerUpType PowerUpType;
        
        /// <summary>
        /// The JetBrains UsedImplicitly mark tells the IDE these fields are read without direct
        /// code references.
        /// </summary>
        [UsedImplicitly]
        public bool SendCardData;
        
        [UsedImplicitly]
        public int CardId;
        
        [UsedImplicitly]
        public int[] CellIndexes;

        [UsedImplicitly]
        public bool IsPowerUpAutoReleased;

        internal PowerUpDataModel(PowerUpType powerUpType)
        {
            PowerUpType = powerUpType;
        }
    }
}
