/*
 * Builds badge icon scene nodes for room event types from a fixed map of event type to scene
 * object path. TryCreate builds the icon synchronously on the calling thread. CreateAsync builds
 * it on a background thread and honours cancellation. A type missing from the map produces no
 * icon: TryCreate returns false with a null icon, and CreateAsync returns an empty
 * OperationResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.CityEvents.Models;
using ContentSystem.Scenes;
using Core;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.CityEvents.Icons
{
    internal class CityEventIconFactory : ICityEventIconFactory
    {
        private readonly SceneFactory _sceneFactory;
        
        /// <summary>
        /// Only event types listed here can get an icon; supporting a new type needs a path entry.
        /// </summary>
        private readonly Dictionary<RoomEventTypes, string> _eventsPathMap = new Dictionary<RoomEventTypes, string>
        {
            {RoomEventTypes.AutoDaub, "builtin/features/badges/event/icon_auto_daub.object"},
            {RoomEventTypes.BetterLoot, "builtin/features/badges/event/icon_better_loot.object"},
            {RoomEventTypes.CardSale, "builtin/features/badges/event/icon_card_sale.object"},
            {RoomEventTypes.DaubAlert, "builtin/features/badges/event/icon_daub_alert.object"},
            {RoomEventTypes.FastCalls, "builtin/features/badges/event/icon_fast_calls.object"},
            {RoomEventTypes.MoreBingos, "builtin/features/badges/event/icon_more_bingos.object"},
            {RoomEventTypes.MoreChests, "builtin/features/badges/event/icon_more_chests.object"},
            {RoomEventTypes.MoreXp, "builtin/features/badges/event/icon_more_xp.object"},
            {RoomEventTypes.SuperCharger, "builtin/features/badges/event/icon_super_charger.object"},
        };
        
        public CityEventIconFactory(SceneFactory sceneFactory)
        {
            _sceneFactory = sceneFactory;
        }
        
        public bool TryCreate(RoomEventTypes eventType, out ContainerNode icon)
        {
            if (!_eventsPathMap.ContainsKey(eventType))
            {
                icon = null;
                return false;
            }
            
            icon = CreateInternal(eventType);
            return true;
        }

        public async Task<OperationResult<ContainerNode>> CreateAsync(RoomEventTypes eventType, CancellationToken token)
        {
            if (!_eventsPathMap.ContainsKey(eventType))
            {
                return new OperationResult<ContainerNode>();
            }
            
            // TryOnBackgroundThread yields an OperationResult whose IsCompleted and Result are
            // read below.
            var icon = await AsyncOps.TryOnBackgroundThread(() => CreateInternal(eventType), token);

            // If cancellation arrived but the icon was still built, it is disposed here instead of
            // returned, so no caller is left holding it.
            if (token.IsCancellationRequested && icon.IsCompleted)
            {
                icon.Result.Dispose();
                return new OperationResult<ContainerNode>();
            }
            
            return icon;
        }

        private ContainerNode CreateInternal(RoomEventTypes eventType)
        {
            // The indexer throws KeyNotFoundException for an unmapped type, which is why both
            // callers check ContainsKey first.
            return _sceneFactory.CreateAndInitialize<ContainerNode>(_eventsPathMap[eventType]);
        }
    }
}
