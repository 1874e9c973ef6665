/*
 * Turns dynamic pattern transfer objects into models: the mode info, the card configuration and
 * the bingo card. ToInfoModel reads DynamicPatternDto from the authentication DTO namespace, while
 * the other two read this module's own DTOs.
 */
using BB.Bingo.RoomModules.DynamicPattern.Common.Communication.Dtos;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.DynamicPattern.Common
{
    internal interface IDynamicPatternDataConverter
    {
        DynamicPatternInfoModel ToInfoModel(DynamicPatternDto dto);

        DynamicPatternCardConfigurationModel
            ToCardConfigurationModel(DynamicPatternCardConfigurationDto dto);

        DynamicPatternBingoCardModel ToBingoCardModel(DynamicPatternBingoCardDto dto);
    }
}
