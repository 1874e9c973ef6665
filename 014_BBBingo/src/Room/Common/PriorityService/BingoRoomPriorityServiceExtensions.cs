using System;
using BB.Bingo.Common.PriorityItemsService;

namespace BB.Bingo.Room.Common.PriorityService
{
    /// <summary>
    /// The call form RegisterItemFor(setId, priority, append:) that the pre-game rack module uses:
    /// the item is added to its set, available (the service adds a new item to the set's end).
    /// </summary>
    internal static class BingoRoomPriorityServiceExtensions
    {
        public static ObservablePriorityItem<TPriority> RegisterItemFor<TPriority>(this IBingoRoomPriorityService service,
            string setId, TPriority priority, bool append)
            where TPriority : IComparable
            => service.RegisterItemFor(setId, priority);
    }
}
