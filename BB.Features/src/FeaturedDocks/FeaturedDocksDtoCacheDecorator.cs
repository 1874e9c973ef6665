/*
 * Wraps an IFeaturedDocksDtoCache and adds one step to full updates: every registered updater gets
 * the incoming DTO before the wrapped cache stores it. All other members, including the Updated
 * event, pass straight through. Subscribers therefore attach directly to the inner cache's event.
 */
using BB.Features.FeaturedDocks.Dtos;
using System;

namespace BB.Features.FeaturedDocks
{
    public class FeaturedDocksDtoCacheDecorator : IFeaturedDocksDtoCache
    {
        private readonly IFeaturedDocksDtoCache _featuredDocksDtoCache;
        private readonly IFeaturedDocksDtoCacheUpdater[] _featureDockDtoCacheUpdaters;

        /// <summary>
        /// Adding and removing handlers goes to the inner event, so the decorator keeps no handler
        /// list of its own.
        /// </summary>
        public event Action Updated
        {
            add => _featuredDocksDtoCache.Updated += value;
            remove => _featuredDocksDtoCache.Updated -= value;
        }

        public FeaturedDocksDtoCacheDecorator(IFeaturedDocksDtoCache featuredDocksDtoCache, 
            IFeaturedDocksDtoCacheUpdater[] featureDockDtoCacheUpdaters)
        {
            _featuredDocksDtoCache = featuredDocksDtoCache;
            _featureDockDtoCacheUpdaters = featureDockDtoCacheUpdaters;
        }

        public FeaturedDockDto BingoDockDto => _featuredDocksDtoCache.BingoDockDto;
        public FeaturedDockDto SlotsDockDto => _featuredDocksDtoCache.SlotsDockDto;

        public bool IsLockedSeasonalOffer
        {
            get => _featuredDocksDtoCache.IsLockedSeasonalOffer;
            set => _featuredDocksDtoCache.IsLockedSeasonalOffer = value;
        }
        
        /// <summary>
        /// The updaters run first, in array order. Their side effects are done before the inner
        /// cache stores the DTO and raises Updated. An empty updater array reduces this to a plain
        /// forward.
        /// </summary>
        public void Update(FeaturedDocksDto dto)
        {
            foreach (var featureDockDtoCacheUpdater in _featureDockDtoCacheUpdaters)
            {
                featureDockDtoCacheUpdater.Update(dto);
            }
            
            _featuredDocksDtoCache.Update(dto);
        }

        /// <summary>
        /// Partial bingo patches do not pass through the updaters. Only a full Update does.
        /// </summary>
        public void UpdateBingoTopItem(ItemDto topItem)
        {
            _featuredDocksDtoCache.UpdateBingoTopItem(topItem);
        }
        
        public void RemoveBingoTopItem(ItemDto topItem)
        {
            _featuredDocksDtoCache.RemoveBingoTopItem(topItem);
        }

        public void UpdateBingoCollapsedDockItems(ItemDto[] dtos)
        {
            _featuredDocksDtoCache.UpdateBingoCollapsedDockItems(dtos);
        }
    }
}
