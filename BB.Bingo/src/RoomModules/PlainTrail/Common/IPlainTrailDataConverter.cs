/*
 * Turns one PlainTrailDto into four separate models: info, mini-game, pre-round and summary.
 */
using BB.Bingo.RoomModules.PlainTrail.Common.Models;
using BB.Features.Communication.Authentication.Dto;
namespace BB.Bingo.RoomModules.PlainTrail.Common {
    internal interface IPlainTrailDataConverter {
        PlainTrailInfoModel ToInfoModel(PlainTrailDto dto);
        PlainTrailMiniGameModel ToMiniGameModel(PlainTrailDto dto);
        PlainTrailPreRoundModel ToPreRoundModel(PlainTrailDto dto);
        PlainTrailSummaryModel ToSummaryModel(PlainTrailDto dto);
    }
}
