/*
 * Declares how one CatchAndFireDto is turned into each of the three models the module keeps: info,
 * round and mini-game.
 */
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.CatchAndFire.Common
{
    internal interface ICatchAndFireDataConverter
    {
        CatchAndFireInfoModel ToInfoModel(CatchAndFireDto dto);
        CatchAndFireRoundModel ToRoundModel(CatchAndFireDto dto);
        CatchAndFireMiniGameModel ToMiniGameModel(CatchAndFireDto dto);
    }
}
