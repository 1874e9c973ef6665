using System;
using BB.Bingo.Common.PriorityItemsService;

namespace BB.Bingo.Room.Common.PriorityService
{
    internal static class BingoRoomPriorityServiceExtensions
    {
        /// <summary>
        /// The form 014's HiddenObjectsModuleController registers its badge by: useDisable is the
        /// item's availability flag.
        /// </summary>
        public static ObservablePriorityItem<TPriority> RegisterItemFor<TPriority>(
            this IBingoRoomPriorityService service, string setId, TPriority priority, bool useDisable)
            where TPriority : IComparable =>
            service.RegisterItemFor(setId, priority, isAvailable: useDisable);
    }
}
