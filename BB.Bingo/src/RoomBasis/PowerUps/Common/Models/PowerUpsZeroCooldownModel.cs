/*
 * Immutable flag for the zero-cooldown setting; a missing DTO block reads as false.
 */
using JetBrains.Annotations;

namespace BB.Bingo.RoomBasis.PowerUps.Common.Models
{
    public class PowerUpsZeroCooldownModel
    {
        public readonly bool IsEnabled;

        public PowerUpsZeroCooldownModel(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }
    }
}
