/*
 * Contract converting a HiddenItemsDto into the feature's info model and, by a separate call, its
 * round model.
 */
using BB.Bingo.RoomModules.HiddenItems.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.HiddenItems.Common
{
    internal interface IHiddenItemsDataConverter
    {
        HiddenItemsInfoModel ToInfoModel(HiddenItemsDto dto);
        HiddenItemsRoundModel ToRoundModel(HiddenItemsDto dto);
    }
}
