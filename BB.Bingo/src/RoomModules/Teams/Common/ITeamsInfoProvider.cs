/*
 * Teams info provider holding a round summary model that callers set or reset, plus whether the
 * summary animation is available.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Teams.Common.Models;

namespace BB.Bingo.RoomModules.Teams.Common
{
    public interface ITeamsInfoProvider : IModuleInfoProvider
    {
        bool IsRoundSummaryAnimationAvailable { get; }
        TeamsRoundSummaryModel RoundSummaryModel { get; }
        void SetRoundSummaryModel(TeamsRoundSummaryModel model);
        void ResetRoundSummaryModel();
    }
}
