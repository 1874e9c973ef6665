using System;
using BB.Bingo.Common.PriorityItemsService;

namespace BB.Bingo.Room.Common.PriorityService
{
    internal static class BingoRoomPriorityServiceExtensions
    {
        /// <summary>
        /// The call forms RegisterItemFor(setId, priority, append:) of the pre-game rack module (the service adds a new
        /// item to its set's end anyway) and RegisterItemFor(setId, priority, useDisable:) of BB.Bingo's
        /// HiddenObjectsModuleController (useDisable is the item's availability flag).
        /// </summary>
        public static ObservablePriorityItem<TPriority> RegisterItemFor<TPriority>(this IBingoRoomPriorityService service,
            string setId, TPriority priority, bool append = false, bool useDisable = true)
            where TPriority : IComparable
            => service.RegisterItemFor(setId, priority, isAvailable: useDisable);
    }
}
