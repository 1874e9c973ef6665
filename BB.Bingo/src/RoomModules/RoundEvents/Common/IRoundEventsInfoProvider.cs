/*
 * Module info provider for round events that also exposes, read-only, whether Bff mode is
 * currently active.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;

namespace BB.Bingo.RoomModules.RoundEvents.Common
{
    internal interface IRoundEventsInfoProvider : IModuleInfoProvider
    {
        /// <summary>
        /// Активен ли режим ББ.
        /// </summary>
        bool IsBffModeActive { get; }
    }
}
