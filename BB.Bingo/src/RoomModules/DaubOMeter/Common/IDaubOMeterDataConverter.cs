/*
 * Converts a DaubOMeterDto into the module's mod model.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.DaubOMeter.Common.Models;

namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    interface IDaubOMeterDataConverter
    {
        DaubOMeterModModel ToModel(DaubOMeterDto dto);
    }
}
