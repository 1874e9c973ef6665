/*
 * Maps a server PickPackDto into the two models the Pick Pack module keeps: a long-lived info
 * model with the end date, badge flag, theme and top pack, and a per-round model with points and
 * card items.
 */
using BB.Bingo.RoomModules.PickPack.Common.Models;
using JetBrains.Annotations;
using BB.Bingo.Room.Modules.Common;
using BB.MonosyneExt;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.PickPack.Common
{
    [UsedImplicitly]
    internal class PickPackDataConverter : IPickPackDataConverter
    {
        public PickPackInfoModel ToInfoModel(PickPackDto dto)
        {
            return new PickPackInfoModel(
                id: dto.id,
                points: dto.points,
                endDate: dto.endDate.ToDateTime(),
                addBffBadge: dto.addBffBadge,
                maxAvailablePackId: dto.maxAvailablePackId,
                themeName: dto.themeName);
        }

        /// <summary>
        /// Here dto.points becomes collectedPoints, and pointsBeforeRound is carried alongside it,
        /// so both totals come from the same dto.
        /// </summary>
        public PickPackRoundModel ToRoundModel(PickPackDto dto)
        {
            return new PickPackRoundModel(
                collectedPoints: dto.points,
                pointsBeforeRound: dto.pointsBeforeRound,
                maxAvailablePackId: dto.maxAvailablePackId,
                items: dto.itemsOnCards.ToRoundItemsModels());
        }
    }
}
