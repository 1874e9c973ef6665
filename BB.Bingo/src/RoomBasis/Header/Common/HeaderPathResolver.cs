/*
 * Builds asset bundle ids and view paths for the room header. The header bundle folder comes from
 * the skin name on the header info provider and is cached on first use, so the skin must already
 * be known before any path is requested. Which view prefab inside that folder is used depends on
 * the session's stars support, the header's stars-widget flag and the collection-items-progression
 * setting.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Session;
using BB.Features.CollectionItemsProgression;

namespace BB.Bingo.RoomBasis.Header.Common
{
    internal class HeaderPathResolver : IHeaderPathResolver
    {
        private readonly IBingoSession _bingoSession;
        private readonly IHeaderInfoProvider _infoProvider;
        private readonly ICollectionItemsProgressionSettings _collectionItemsProgressionSettings;

        /// <summary>
        /// Filled on the first read of HeaderTableBundleId and kept from then on, so it holds the
        /// skin name seen at that moment.
        /// </summary>
        private string _headerTableBundleId;
        
        private string HeaderTableBundleId => _headerTableBundleId ??= 
            $"dynamic/features/bingo_modules/bcs_modules/header/{_infoProvider.SkinName}";
        
        private string StarsIndicatorBundleId => "dynamic/features/bingo_modules/bcs_modules/city_stars/city_stars_indicator";

        public HeaderPathResolver(
            IBingoSession bingoSession,
            IHeaderInfoProvider infoProvider,
            ICollectionItemsProgressionSettings collectionItemsProgressionSettings)
        {
            _bingoSession = bingoSession;
            _infoProvider = infoProvider;
            _collectionItemsProgressionSettings = collectionItemsProgressionSettings;
        }

        public IReadOnlyCollection<string> GetMandatoryBundleIds()
        {
            return new[]
            {
                HeaderTableBundleId,
                StarsIndicatorBundleId
            };
        }

        public string ResolveHeaderTableViewPath()
        {
            // Example: a city that supports stars with the widget flag false gets header_pack3, or
            // the progression variant when that feature is enabled; every other case uses the
            // plain header.
            if (_bingoSession.CitySupportsStars && !_infoProvider.InfoModel.IsStarsWidgetEnable)
            {
                if (!_collectionItemsProgressionSettings.Enabled)
                {
                    return HeaderTableBundleId + "/header_pack3#.object";
                }
                
                return HeaderTableBundleId + "/header_collection_items_progression#.object";
            }
            
            return HeaderTableBundleId + "/header#.object";
        }

        public string ResolveStarsBffWidgetViewPath()
        {
            return StarsIndicatorBundleId + "/bff_over_evm#.object";
        }
    }
}
