/*
 * Turns two room messages into merge models and republishes them as events. SubscribeOnMessages
 * registers handlers for the config and progress messages. Each handler passes its payload through
 * the data converter and raises the result on the matching HistoricalEventSource.
 * UnsubscribeFromMessages disposes the handles stored by SubscribeOnMessages, so it must be called
 * after it.
 */
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.Merge.Common.Communication.Dtos;
using BB.Bingo.RoomModules.Merge.Common.Models;
using BB.Utils;

using System;
using Core.Events;

namespace BB.Bingo.RoomModules.Merge.Common.Communication.Services
{
    internal class MergeCommunicationService : IMergeCommunicationService
    {
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly IMergeDataConverter _mergeDataConverter;
        /// <summary>
        /// Set only by SubscribeOnMessages; UnsubscribeFromMessages relies on it having been filled
        /// first.
        /// </summary>
        private IDisposable[] _subscriptions;

        /// <summary>
        /// Raised once per BINGO_MERGE_CONFIG message, with the converted model.
        /// </summary>
        public HistoricalEventSource<MergePanelConfigModel> PanelConfigReceived { get; } =
            new HistoricalEventSource<MergePanelConfigModel>();

        /// <summary>
        /// Raised once per BINGO_MERGE_PROGRESS message, with the converted model.
        /// </summary>
        public HistoricalEventSource<MergeProgressModel> ItemsProgressReceived { get; } =
            new HistoricalEventSource<MergeProgressModel>();

        public MergeCommunicationService(IBingoRoomCommunicationService bingoRoomCommunicationService,
            IMergeDataConverter mergeDataConverter)
        {
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _mergeDataConverter = mergeDataConverter;
        }

        public void SubscribeOnMessages()
        {
            _subscriptions = new[]
            {
                _bingoRoomCommunicationService.SubscribeOnMessage<MergePanelConfigDto>(p =>
                {
                    PanelConfigReceived.Raise(_mergeDataConverter.ToPanelConfigModel(p));
                }, "BINGO_MERGE_CONFIG", false),
                _bingoRoomCommunicationService.SubscribeOnMessage<MergeProgressDto>(p =>
                {
                    ItemsProgressReceived.Raise(_mergeDataConverter.ToProgressModel(p));
                }, "BINGO_MERGE_PROGRESS", false)
            };
        }

        public void UnsubscribeFromMessages()
        {
            // Disposing each handle ends its message subscription; the array itself is kept as it
            // was.
            _subscriptions.ForEach(s => s.Dispose());
        }
    }
}
