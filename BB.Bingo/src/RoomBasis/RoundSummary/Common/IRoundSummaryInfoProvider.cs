/*
 * Module info provider that also exposes the fast forward model and the current speed scale as a
 * float.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.Models;

namespace BB.Bingo.RoomBasis.RoundSummary.Common
{
    internal interface IRoundSummaryInfoProvider : IModuleInfoProvider
    {
        FastForwardInfoModel FastForwardModel { get; }

        float CurrentSpeedScale { get; }
    }
}
