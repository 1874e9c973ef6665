/*
 * Supplies, for each reward type, the screen points where a fly reward starts and where it is
 * announced; each bool result tells whether the out point was set for that type.
 */
using System.Diagnostics.CodeAnalysis;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Features.Models.Rewards;
using Monosyne;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common
{
    public interface IFlyRewardPointsContainer
    {
        bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point);

        bool TryGetFlyRewardAnouncePoint(RewardType type, out Vector2D point);
    }
}
