/*
 * Exposes the Doors module data as three read-only models (info, round and mini-game) and a
 * BalanceChanged event, on top of the shared module and skin info contracts.
 */
using System;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Doors.Common.Models;

namespace BB.Bingo.RoomModules.Doors.Common
{
    public interface IDoorsInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        event Action BalanceChanged;

        DoorsInfoModel InfoModel { get; }
        DoorsRoundModel RoundModel { get; }
        DoorsMiniGameModel MiniGameModel { get; }
    }
}
