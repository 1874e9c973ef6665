/*
 * Converts a server MatchTwoDaubsDto into the room's info model. Asset paths are cut down to bare
 * file names, and the hidden-mode flag is inverted into IsActive.
 */
using BB.Bingo.RoomModules.MatchTwoDaubs.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using System.IO;

namespace BB.Bingo.RoomModules.MatchTwoDaubs.Common
{
    internal static class MatchTwoDaubsDataConverter
    {
        /// <summary>
        /// Member access on dto means a null dto throws, so callers check it first. For example, a
        /// gfx of "mods/tower.png" gives a ModName of "tower".
        /// </summary>
        public static MatchTwoDaubsInfoModel ToModel(this MatchTwoDaubsDto dto)
        {
            return new MatchTwoDaubsInfoModel
            {
                ModName = Path.GetFileNameWithoutExtension(dto.gfx),
                DauberFirstName = Path.GetFileNameWithoutExtension(dto.dauber1),
                DauberSecondName = Path.GetFileNameWithoutExtension(dto.dauber2),
                IsActive = !dto.isHiddenMode
            };
        }
    }
}
