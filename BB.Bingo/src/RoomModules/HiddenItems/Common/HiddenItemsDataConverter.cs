/*
 * Maps the server's bingo_apple module data onto the skin-name info model and the boost-flag round
 * model.
 */
using BB.Bingo.RoomModules.HiddenItems.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.HiddenItems.Common
{
    internal class HiddenItemsDataConverter : IHiddenItemsDataConverter
    {
        public HiddenItemsInfoModel ToInfoModel(HiddenItemsDto dto) => new HiddenItemsInfoModel(dto.skinName);

        public HiddenItemsRoundModel ToRoundModel(HiddenItemsDto dto) => new HiddenItemsRoundModel(dto.isBoostActive);
    }
}
