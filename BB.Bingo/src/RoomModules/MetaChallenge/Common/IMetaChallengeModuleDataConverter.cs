/*
 * Declares two conversions from the same MetaChallengeDto, aliased as Dto: one to the info model,
 * one to the round info model.
 */
using BB.Bingo.RoomModules.MetaChallenge.Common.Models;
using Dto = BB.Features.Communication.Authentication.Dto.MetaChallengeDto;

namespace BB.Bingo.RoomModules.MetaChallenge.Common
{
    internal interface IMetaChallengeModuleDataConverter
    {
        MetaChallengeInfoModel ToInfoModel(Dto dto);
        MetaChallengeRoundInfoModel ToRoundInfoModel(Dto dto);
    }
}
