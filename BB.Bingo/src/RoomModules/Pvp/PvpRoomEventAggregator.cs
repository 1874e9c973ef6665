/*
 * Converts raw PvP messaging DTOs into room-level models and raises them again as events. The
 * constructor subscribes to the messaging aggregator. Each handler converts its DTO through
 * IPvpDataConverter and fires the matching event, and Dispose removes both subscriptions.
 */
using System;
using BB.Bingo.RoomModules.Pvp.Common;
using BB.Bingo.RoomModules.Pvp.Common.Models;
using BB.Features.Pvp;
using BB.Features.Pvp.Core.Communication.Dtos;

namespace BB.Bingo.RoomModules.Pvp
{
    internal class PvpRoomEventAggregator : IPvpRoomEventAggregator, IDisposable
    {
        private readonly IPvpDataConverter _dataConverter;
        private readonly IPvpMessagingEventAggregator _pvpMessagingEventAggregator;

        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscribers does not
        /// throw a null reference.
        /// </summary>
        public event Action<PvpGameData> UpdatedDataMessageReceived = data => { };
        public event Action<PvpRoundRewardsModel> RoundResultMessageReceived = model => { };

        public PvpRoomEventAggregator(IPvpDataConverter dataConverter, IPvpMessagingEventAggregator pvpMessagingEventAggregator)
        {
            _dataConverter = dataConverter;
            _pvpMessagingEventAggregator = pvpMessagingEventAggregator;

            _pvpMessagingEventAggregator.UpdatedDataMessageReceived += OnUpdatedDataMessageReceived;
            _pvpMessagingEventAggregator.RoomRoundResultMessageReceived += OnRoomRoundResultMessageReceived;
        }

        public void Dispose()
        {
            _pvpMessagingEventAggregator.UpdatedDataMessageReceived -= OnUpdatedDataMessageReceived;
            _pvpMessagingEventAggregator.RoomRoundResultMessageReceived -= OnRoomRoundResultMessageReceived;
        }

        /// <summary>
        /// The DTO is converted once per message before any subscriber runs, so every listener
        /// receives the same converted object.
        /// </summary>
        private void OnUpdatedDataMessageReceived(PvpUpdatedDataDto dto)
        {
            UpdatedDataMessageReceived(_dataConverter.ToGameData(dto));
        }

        private void OnRoomRoundResultMessageReceived(PvpRoomRoundRewardsDto dto)
        {
            RoundResultMessageReceived(_dataConverter.ToRoundRewardsModel(dto));
        }
    }
}
