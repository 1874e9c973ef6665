/*
 * Contract converting a HiddenObjectsDto into the feature's info model and, by a separate call,
 * its round model.
 */
using BB.Bingo.RoomModules.HiddenObjects.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.HiddenObjects.Common
{
    internal interface IHiddenObjectsDataConverter
    {
        HiddenObjectsInfoModel ToInfoModel(HiddenObjectsDto dto);
        HiddenObjectsRoundModel ToRoundModel(HiddenObjectsDto dto);
    }
}
