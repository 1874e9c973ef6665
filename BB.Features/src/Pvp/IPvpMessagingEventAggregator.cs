/*
 * Exposes events for incoming PvP messages, room round results and updated data, each carrying its
 * DTO.
 */
using System;
using BB.Features.Pvp.Core.Communication.Dtos;

namespace BB.Features.Pvp
{
    public interface IPvpMessagingEventAggregator
    {
        event Action<PvpRoomRoundRewardsDto> RoomRoundResultMessageReceived;
        event Action<PvpUpdatedDataDto> UpdatedDataMessageReceived;
    }
}
