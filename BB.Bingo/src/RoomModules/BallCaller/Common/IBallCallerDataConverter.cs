/*
 * Converts a non-null ball caller DTO into a non-null ball caller info model.
 */
using JetBrains.Annotations;
using BB.Bingo.RoomModules.BallCaller.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.BallCaller.Common
{
    internal interface IBallCallerDataConverter
    {
        [NotNull]
        BallCallerInfoModel ToInfoModel([NotNull] BallCallerDto dto);
    }
}
