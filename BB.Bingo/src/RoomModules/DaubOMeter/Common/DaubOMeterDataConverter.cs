/*
 * Turns the personal-progressive DTO into a mod model. The mod name is the gfx file name without
 * folder or extension, so "skins/meter.png" becomes "meter".
 */
namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    using System.IO;

    using BB.Bingo.RoomModules.DaubOMeter.Common.Models;
    using BB.Features.Communication.Authentication.Dto;

    internal class DaubOMeterDataConverter : IDaubOMeterDataConverter
    {
        public DaubOMeterModModel ToModel(DaubOMeterDto dto)
        {
            string modName = Path.GetFileNameWithoutExtension(dto.gfx);
            return new DaubOMeterModModel(modName, dto.isHiddenMode);
        }
    }
}
