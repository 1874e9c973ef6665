/*
 * Declares how one PickCrab DTO is converted into the module's info model and into its round
 * model.
 */
using BB.Bingo.RoomModules.PickCrab.Common.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.PickCrab.Common
{
    internal interface IPickCrabDataConverter
    {
        PickCrabInfoModel ToInfoModel(PickCrabDto dto);
        PickCrabRoundModel ToRoundModel(PickCrabDto dto);
    }
}
