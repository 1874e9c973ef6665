/*
 * Converts a non-null turbo bingo DTO into a non-null turbo mode model.
 */
using JetBrains.Annotations;
using BB.Bingo.RoomModules.AutoDaub.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.AutoDaub.Common
{
    internal interface IAutoDaubDataConverter
    {
        [NotNull]
        TurboModeModel ToTurboModeModel([NotNull] TurboBingoDto dto);
    }
}
