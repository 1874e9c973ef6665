/*
 * Raises Pvp update and round result events carrying converted models, and is disposable.
 */
using BB.Bingo.RoomModules.Pvp.Common.Models;

using System;

namespace BB.Bingo.RoomModules.Pvp
{
    internal interface IPvpRoomEventAggregator : IDisposable
    {
        event Action<PvpGameData> UpdatedDataMessageReceived;
        event Action<PvpRoundRewardsModel> RoundResultMessageReceived;
    }
}
