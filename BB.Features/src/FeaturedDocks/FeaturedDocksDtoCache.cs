/*
 * Keeps the most recent bingo and slots dock DTOs. A full Update replaces both. The bingo
 * collapsed dock can also be patched piecemeal: top items are upserted or removed by their IndexOf
 * match, and the item list is swapped whole. Updated is raised after each change and is skipped
 * when a patch finds nothing to act on.
 */
using BB.Features.FeaturedDocks.Dtos;
using BB.Utils;
using System;
using System.Linq;

namespace BB.Features.FeaturedDocks
{
    internal class FeaturedDocksDtoCache : IFeaturedDocksDtoCache
    {
        private FeaturedDockDto _bingoDockDto;
        private FeaturedDockDto _slotsDockDto;

        public FeaturedDockDto BingoDockDto => _bingoDockDto;
        public FeaturedDockDto SlotsDockDto => _slotsDockDto;
        public bool IsLockedSeasonalOffer { get; set; }

        public void Update(FeaturedDocksDto dto)
        {
            _bingoDockDto = dto.bingo;
            _slotsDockDto = dto.slots;
            
            Updated();
        }
        
        /// <summary>
        /// Example: with top_items [A, B], an item matching B replaces index 1 in place, while an
        /// unmatched C produces a new array [A, B, C]. If there is no bingo dock or no collapsed
        /// dock, nothing changes and no event fires.
        /// </summary>
        public void UpdateBingoTopItem(ItemDto topItem)
        {
            if (_bingoDockDto?.collapsed_dock == null)
            {
                return;
            }

            var cacheTopItems = _bingoDockDto.collapsed_dock.top_items;
            if (cacheTopItems is null)
            {
                _bingoDockDto.collapsed_dock.top_items = new[] { topItem };
                Updated();
                return;
            }

            lock (cacheTopItems.SyncRoot)
            {
                var cacheItemIndex = cacheTopItems.IndexOf(topItem);
                if (cacheItemIndex == -1)
                {
                    // Arrays cannot grow, so a new array is assigned. Anyone still holding the old
                    // array keeps the old contents.
                    _bingoDockDto.collapsed_dock.top_items = cacheTopItems.Concat(new [] { topItem }).ToArray();
                    Updated();
                    return;
                }
            
                cacheTopItems[cacheItemIndex] = topItem;   
            }
            
            Updated();
        }

        /// <summary>
        /// Removal builds a new array that leaves out the matched index. An unmatched item, or
        /// missing top items, ends the call with no event.
        /// </summary>
        public void RemoveBingoTopItem(ItemDto topItem)
        {
            var cacheTopItems = _bingoDockDto?.collapsed_dock?.top_items;
            if (cacheTopItems is null)
            {
                return;
            }

            lock (cacheTopItems.SyncRoot)
            {
                var cacheItemIndex = cacheTopItems.IndexOf(topItem);
                if (cacheItemIndex == -1)
                {
                    return;
                }
                
                _bingoDockDto.collapsed_dock.top_items = cacheTopItems.Where((_, index) => index != cacheItemIndex).ToArray();
            }
            
            Updated();
        }

        public void UpdateBingoCollapsedDockItems(ItemDto[] items)
        {
            var collapsedDock = _bingoDockDto?.collapsed_dock;
            if (collapsedDock is null)
            {
                return;
            }
            
            collapsedDock.items = items;
            Updated();
        }

        /// <summary>
        /// Starts with an empty handler, so Updated() can be called without a null check even when
        /// no one has subscribed.
        /// </summary>
        public event Action Updated = () => { };
    }
}
