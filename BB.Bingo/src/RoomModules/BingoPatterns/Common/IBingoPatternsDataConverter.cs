/*
 * Converts a bingo patterns DTO into the module's info model and into an array of pattern models.
 */
using BB.Bingo.RoomModules.BingoPatterns.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.BingoPatterns.Common
{
    interface IBingoPatternsDataConverter
    {
        BingoPatternsInfoModel ToInfoModel(BingoPatternsDto dto);
        public BingoPatternModel[] ToBingoPatterns(BingoPatternsDto dto);
    }
}
