/*
 * Converts a YouCanWin DTO into an info model, bingo user data into a player model, and a room
 * update into an array of reward models.
 */
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.RoomModules.YouCanWin.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.YouCanWin.Common;

internal interface IYouCanWinDataConverter
{
    YouCanWinInfoModel ToInfoModel(YouCanWinDto dto);
    YouCanWinPlayerModel ToPlayerModel(BingoUserDataModel dataModel);
    YouCanWinRewardModel[] ToRewardModels(BingoRoomUpdateDataModel dataModel);
}
