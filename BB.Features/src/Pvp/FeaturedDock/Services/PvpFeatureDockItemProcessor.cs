/*
 * Feeds incoming PvP updated-data messages into the featured dock. It subscribes in the
 * constructor and unsubscribes in Dispose. Each message is converted to a dock item and pushed to
 * the badge repository. The item is then saved in the shared storage that the cache updater reads,
 * and finally set as the bingo top item in the DTO cache.
 */
using System;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedDocks;
using BB.Features.Pvp.Core.Communication.Dtos;
using BB.Features.Pvp.FeaturedDock.Communication.Converters;

namespace BB.Features.Pvp.FeaturedDock.Services
{
    internal sealed class PvpFeatureDockItemProcessor : IDisposable, IAuthScopeInitializer
    {
        private readonly IPvpMessagingEventAggregator _messagingEventAggregator;
        private readonly IFeaturedDocksDtoCache _featuredDocksDtoCache;
        private readonly IPvpFeatureDockItemConverter _itemConverter;
        private readonly IPvpFeatureDockItemStorage _itemStorage;
        private readonly IPvpFeatureDockBadgeProcessor _badgeProcessor;

        public PvpFeatureDockItemProcessor(
            IPvpMessagingEventAggregator messagingEventAggregator,
            IFeaturedDocksDtoCache featuredDocksDtoCache,
            IPvpFeatureDockItemConverter itemConverter,
            IPvpFeatureDockItemStorage itemStorage,
            IPvpFeatureDockBadgeProcessor badgeProcessor)
        {
            _messagingEventAggregator = messagingEventAggregator;
            _featuredDocksDtoCache = featuredDocksDtoCache;
            _itemConverter = itemConverter;
            _itemStorage = itemStorage;
            _badgeProcessor = badgeProcessor;
            // Messages are handled from construction on. Dispose must run to detach the handler,
            // otherwise the aggregator keeps referencing and invoking this instance.
            _messagingEventAggregator.UpdatedDataMessageReceived += OnUpdatedDataMessageReceived;
        }

        public void Dispose()
        {
            _messagingEventAggregator.UpdatedDataMessageReceived -= OnUpdatedDataMessageReceived;
        }

        private void OnUpdatedDataMessageReceived(PvpUpdatedDataDto updatedDataDto)
        {
            var item = _itemConverter.Convert(updatedDataDto);
            // Badges are updated from the new item before it becomes the stored or cached item.
            _badgeProcessor.Update(item);

            // Storing the item lets the cache updater append it again to featured-docks DTOs it
            // processes later.
            _itemStorage.Item = item;
            _featuredDocksDtoCache.UpdateBingoTopItem(item);
        }
    }
}
