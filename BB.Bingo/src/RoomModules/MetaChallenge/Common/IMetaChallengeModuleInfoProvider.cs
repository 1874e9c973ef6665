/*
 * Declares a module info provider exposing read-only info and round info models.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.MetaChallenge.Common.Models;

namespace BB.Bingo.RoomModules.MetaChallenge.Common
{
    internal interface IMetaChallengeModuleInfoProvider : IModuleInfoProvider
    {
        MetaChallengeInfoModel InfoModel { get; }
        MetaChallengeRoundInfoModel RoundInfoModel { get; }
    }
}
