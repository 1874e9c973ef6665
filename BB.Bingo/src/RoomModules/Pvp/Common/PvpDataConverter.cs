/*
 * Turns PvP server DTOs into room models: theme info with per-card items, game data (tickets,
 * highest arena, end time) and per-round rewards. Relative countdowns in seconds become absolute
 * end times by adding them to the current Unix time.
 */
namespace BB.Bingo.RoomModules.Pvp.Common
{
    using System;
    using Bingo.Room.Modules.Common;
    using Bingo.Room.Modules.Common.Models;
    using Features.Pvp.Common.Communication;
    using Models;
    using MonosyneExt;
    using Features.Pvp.Core.Communication.Dtos;
    using Utils;

    internal class PvpDataConverter : IPvpDataConverter
    {
        public PvpInfoModel ToInfoModel(CityPvpDto dto)
        {
            // A null itemsOnCards gives an empty list, not null.
            return new PvpInfoModel(dto.id,  dto.themeName, dto.itemsOnCards?.ToRoundItemsModels() ?? new System.Collections.Generic.List<RoundItemsModel>());
        }

        public PvpGameData ToGameData(CityPvpDto dto)
        {
            long currentTime = Time.UnixTimestamp;
            
            // A null timeToFinishSec leaves the end time null. Otherwise, with the current Unix
            // time at 1000 and 300 seconds left, the end time is Unix 1300.
            return new PvpGameData(dto.tickets, dto.maxAvailableArena,
                dto.timeToFinishSec != null ? (currentTime + dto.timeToFinishSec.Value).ToDateTime() : (DateTime?) null);
        }

        public PvpGameData ToGameData(PvpUpdatedDataDto dto)
        {
            // Unlike the city overload, a missing ticket count becomes 0, and the end time is
            // computed with no null branch.
            return new PvpGameData(dto.ticketsCount ?? 0, dto.maxAvailableArena, (Time.UnixTimestamp + dto.timeToFinishSec).ToDateTime());
        }

        public PvpRoundRewardsModel ToRoundRewardsModel(PvpRoomRoundRewardsDto dto)
        {
            return new PvpRoundRewardsModel(dto.roundId, dto.ticketsBeforeRound, dto.ticketsCollected,
                dto.values.SelectArray(i => new PvpItemModel(i.type, i.amount)));
        }
    }
}
