/*
 * Builds three models from the same DiceDto: info, round and widget data.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.Dice.Common.Models;
using BB.Features.Dice.Communication.Models.Common;

namespace BB.Bingo.RoomModules.Dice.Common
{
    interface IDiceDataConverter
    {
        DiceInfoModel ToInfoModel(DiceDto dto);
        DiceRoundModel ToRoundModel(DiceDto dto);
        
        DiceWidgetDataModel ToWidgetDataModel(DiceDto dto);
    }
}
