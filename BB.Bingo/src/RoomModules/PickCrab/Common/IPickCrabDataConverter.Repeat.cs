/*
 * Turns one PickCrabDto into two separate models, the info model and the round model.
 */
using BB.Bingo.RoomModules.PickCrab.Common.Models;
using BB.Features.Communication.Authentication.Dto;
namespace BB.Bingo.RoomModules.PickCrab.Common {
    internal interface IPickCrabDataConverter {
        PickCrabInfoModel ToInfoModel(PickCrabDto dto);

        PickCrabRoundModel ToRoundModel(PickCrabDto dto);
    }
}
