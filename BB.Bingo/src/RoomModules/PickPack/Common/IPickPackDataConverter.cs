/*
 * Turns one PickPackDto into two separate models, the info model and the round model.
 */
using BB.Bingo.RoomModules.PickPack.Common.Models;
using BB.Features.Communication.Authentication.Dto;
namespace BB.Bingo.RoomModules.PickPack.Common {
    internal interface IPickPackDataConverter {
        PickPackInfoModel ToInfoModel(PickPackDto dto);

        PickPackRoundModel ToRoundModel(PickPackDto dto);
    }
}
