/*
 * Keeps named sets of prioritized items in the shared observable repository, one PriorityItemsSet
 * per set id. It answers whether an item is at the top and what the top priority is. A set is
 * created and registered under its id on first registration or unregistration, so subscribers to
 * that id hear every change the set reports through PropertyChanged. Each set id must keep a
 * single TPriority type, because lookups ask for PriorityItemsSet<TPriority> and treat a set of
 * another type as absent.
 */
using System;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Logging;
using XLog;

namespace BB.Bingo.Room.Common.PriorityService
{
    public class BingoRoomPriorityService : IBingoRoomPriorityService
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("BingoRoomPriorityService", LogCategory.Bingo);
        
        private readonly IBingoDataObservableRepository _bingoDataObservableRepository;

        public BingoRoomPriorityService(IBingoDataObservableRepository bingoDataObservableRepository)
        {
            _bingoDataObservableRepository = bingoDataObservableRepository;
        }
        
        public void SubscribeToPriorityChange(string setId, Action action)
        {
            _bingoDataObservableRepository.Subscribe(setId, action);
        }

        public void UnsubscribeFromPriorityChange(string setId, Action action)
        {
            _bingoDataObservableRepository.Unsubscribe(setId, action);
        }

        /// <summary>
        /// Returns false with a warning when the set is missing or was registered with a different
        /// TPriority.
        /// </summary>
        public bool IsTopPriority<TPriority>(ObservablePriorityItem<TPriority> item) where TPriority : IComparable
        {
            if (_bingoDataObservableRepository.TryGetValue(item.SetId, out PriorityItemsSet<TPriority> items))
            {
                return items.IsTop(item);
            }

            Log.Warn("Trying to check is unregistered item is in top.");
            return false;
        }

        public TPriority GetTopPriority<TPriority>(string setId) where TPriority : IComparable
        {
            if (_bingoDataObservableRepository.TryGetValue(setId, out PriorityItemsSet<TPriority> items))
            {
                return items.GetTopPriority();
            }

            // Thrown both when no set was registered and when the set id holds a set of a
            // different TPriority.
            throw new InvalidCastException($"Set with id [{setId}] has not been registered.");
        }

        public ObservablePriorityItem<TPriority> RegisterItemFor<TPriority>(string setId, TPriority priority, bool isAvailable = true) where TPriority : IComparable
        {
            PriorityItemsSet<TPriority> itemsSet = GetItemsSet<TPriority>(setId);
            // If FindItemFor returns an item for this set id and priority, that item is reused and
            // only its availability is updated, so no second item is added.
            ObservablePriorityItem<TPriority> item = itemsSet.FindItemFor(setId, priority);
            if (item == null)
            {
                item = new ObservablePriorityItem<TPriority>(setId, priority);
                itemsSet.Add(item);
            }

            item.IsAvailable = isAvailable;
            
            return item;
        }

        public void UnregisterItem<TPriority>(ObservablePriorityItem<TPriority> item) where TPriority : IComparable
        {
            // Goes through GetItemsSet, so unregistering from a set that does not exist yet
            // creates and registers an empty one.
            GetItemsSet<TPriority>(item.SetId).Remove(item);
        }

        private PriorityItemsSet<TPriority> GetItemsSet<TPriority>(string key) where TPriority : IComparable
        {
            if (_bingoDataObservableRepository.TryGetValue(key, out PriorityItemsSet<TPriority> itemsSet) == false)
            {
                itemsSet = new PriorityItemsSet<TPriority>(0);
                // If the id already holds a set of a different TPriority, the lookup above misses
                // and this Add throws on the existing key.
                _bingoDataObservableRepository.Add(key, itemsSet);
            }
            return itemsSet;
        }
    }
}
