/*
 * Sends collection-item story analytics through the game instrumentation facade. Open and exit
 * reports each build one custom event with the same parameter keys; they differ in the impression
 * type and in which of previous id, channel or exit method is filled. Only the Bingo and Seasonal
 * categories are reported. An impression UUID links the events of one viewing and is replaced
 * after every exit report, so an open and the exit that follows it share the same UUID.
 */
using System;
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.City.Models;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Utils;

namespace BB.Features.Inventory.CollectionItems.Analytics
{
    public class CollectionItemsAnalytics : ICollectionItemsAnalytics
    {
        private const string CollectionItemsEventName = "collection_items_story";

        private const string OpenEvent = "open";
        private const string ExitEvent = "exit";
        
        //Parameter Keys
        private const string ImpressionEventKey = "impression_event";
        private const string ImpressionUuidKey = "impression_uuid";
        private const string CollectionIdKey = "collection_id";
        private const string ChannelJoinedKey = "channel_joined";
        private const string PreviousCollectionIdKey = "previous_collection_id";
        private const string MethodExitKey = "method_exit";
        private const string EventtimestampKey = "eventtimestamp";

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        
        /// <summary>
        /// Created together with the instance, so the first open after construction already has an
        /// id.
        /// </summary>
        private string _impressionUuid = Guid.NewGuid().ToString();

        public CollectionItemsAnalytics(IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }
        
        public void ReportOpenCollectionItem(CityCategory cityCategory, int itemId, int? previousItemId, CollectionItemsChannelJoined channelJoined)
        {
            ReportEvent(OpenEvent, cityCategory, itemId, previousItemId, channelJoined);
        }

        public void ReportExitCollectionItem(CityCategory cityCategory, int itemId, CollectionItemsMethodExit methodExit)
        {
            ReportEvent(ExitEvent, cityCategory, itemId, methodExit: methodExit);
            // The UUID is replaced even when the category was filtered out, so the next open
            // starts a new impression either way.
            _impressionUuid = Guid.NewGuid().ToString();
        }

        private void ReportEvent(string impressionEvent, CityCategory cityCategory, int currentItemId, int? previousItemId = null, CollectionItemsChannelJoined channelJoined = CollectionItemsChannelJoined.Unknown, CollectionItemsMethodExit methodExit = CollectionItemsMethodExit.Unknown)
        {
            // Any category that NotIn places outside Bingo and Seasonal is dropped here, and no
            // event is sent.
            if (cityCategory.NotIn(CityCategory.Bingo, CityCategory.Seasonal))
            {
                return;
            }
            
            var channelValue = GetChannelJoinedValue(channelJoined);

            var methodValue = GetMethodExitValue(methodExit);

            // Every key is always present, but values can be null: previous_collection_id on exit
            // events, and channel_joined or method_exit when Unknown is passed.
            var eventParameters = new Dictionary<string, object>
            {
                [ImpressionEventKey] = impressionEvent,
                [ImpressionUuidKey] = _impressionUuid,
                [CollectionIdKey] = currentItemId,
                [PreviousCollectionIdKey] = previousItemId,
                [ChannelJoinedKey] = channelValue,
                [MethodExitKey] = methodValue,
                [EventtimestampKey] = Time.UnixTimestamp
            };
            
            _gameInstrumentationFacade.SendCustomEvent(CollectionItemsEventName, eventParameters);
        }
        
        private string GetChannelJoinedValue(CollectionItemsChannelJoined channelJoined)
        {
            switch (channelJoined)
            {
                case CollectionItemsChannelJoined.InRoom:
                    return "In Room";
                case CollectionItemsChannelJoined.Inventory:
                    return "Inventory";
                case CollectionItemsChannelJoined.CollectionItemArrow:
                    return "Collection Item Arrow";
            }

            // Unknown, and any value not listed above, maps to null.
            return null;
        }
        
        private string GetMethodExitValue(CollectionItemsMethodExit methodExit)
        {
            switch (methodExit)
            {
                case CollectionItemsMethodExit.RightArrow:
                    return "Right Arrow";
                case CollectionItemsMethodExit.LeftArrow:
                    return "Left Arrow";
                case CollectionItemsMethodExit.Gift:
                    return "Gift";
                case CollectionItemsMethodExit.ExitClick:
                    return "Exit Click";
            }

            // Unknown, and any value not listed above, maps to null here too.
            return null;
        }
    }
}
