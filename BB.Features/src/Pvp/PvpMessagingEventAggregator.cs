/*
 * Turns two typed channels of the messaging listener into PvP events. Active-PvP data updates and
 * city-room round results are each forwarded to their own event, and disposing the aggregator
 * disposes both subscriptions.
 */
using System;
using BB.Features.Pvp.Core.Communication.Dtos;
using BB.MonosyneExt;
using BB.IxtalorMessaging;

namespace BB.Features.Pvp
{
    internal class PvpMessagingEventAggregator : IPvpMessagingEventAggregator, IDisposable
    {
        private const string UpdatedDataMessageType = "PVP_ACTIVE";
        private const string RoomRoundResultMessageType = "PVP_CITY_ROUND_RESULT";
        
        public event Action<PvpUpdatedDataDto> UpdatedDataMessageReceived = a => {};
        public event Action<PvpRoomRoundRewardsDto> RoomRoundResultMessageReceived = a => {};

        /// <summary>
        /// Handles created in the constructor, kept only so Dispose can release them together.
        /// </summary>
        private readonly IDisposable[] _subscriptions;

        public PvpMessagingEventAggregator(IIxtalorMessagingListener ixtalorMessagingListener)
        {
            // The lambdas read the event field at call time, so handlers added after construction
            // are still reached.
            _subscriptions = new[]
            {
                ixtalorMessagingListener.Subscribe<PvpUpdatedDataDto>(UpdatedDataMessageType, dto => UpdatedDataMessageReceived(dto)),
                ixtalorMessagingListener.Subscribe<PvpRoomRoundRewardsDto>(RoomRoundResultMessageType,
                    dto => RoomRoundResultMessageReceived(dto))
            };
        }
        
        public void Dispose()
        {
            _subscriptions.DisposeAll();
        }
    }
}
