/*
 * Per-round flag saying whether the minions notification is active, copied from the module DTO.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models
{
    internal class MinionsRoundModel
    {
        public readonly bool IsNotificationActive;

        public MinionsRoundModel(bool isNotificationActive)
        {
            IsNotificationActive = isNotificationActive;
        }
    }
}
