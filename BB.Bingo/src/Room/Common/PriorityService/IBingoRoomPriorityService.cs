/*
 * Tracks priority items in sets named by string. Registering returns an ObservablePriorityItem for
 * a set and priority, a set's top priority can be read or tested against an item, and listeners
 * follow a set's priority changes.
 */
using System;
using BB.Bingo.Common.PriorityItemsService;

namespace BB.Bingo.Room.Common.PriorityService
{
    internal interface IBingoRoomPriorityService
    {
        /// <summary>
        /// TPriority only needs IComparable, which any enum satisfies, so enums compare here by
        /// their underlying integers.
        /// </summary>
        bool IsTopPriority<TPriority>(ObservablePriorityItem<TPriority> item)
            where TPriority : IComparable;

        TPriority GetTopPriority<TPriority>(string setId)
            where TPriority : IComparable;

        ObservablePriorityItem<TPriority> RegisterItemFor<TPriority>(string setId, TPriority priority,
            bool isAvailable = true)
            where TPriority : IComparable;

        void UnregisterItem<TPriority>(ObservablePriorityItem<TPriority> item)
            where TPriority : IComparable;

        void SubscribeToPriorityChange(string setId, Action action);
        void UnsubscribeFromPriorityChange(string setId, Action action);
    }
}
