/*
 * Builds the client BingoPointsInfo from an info response. Contest status becomes BonusPoints, the
 * start, end and turn-off timestamps become server-adjusted dates relative to ServerTime.Now, and
 * each milestone becomes a reward item. Contests and milestones are read without null checks, so a
 * null in either makes the conversion throw.
 */
using System.Linq;
using BB.Features.BingoPoints.BingoPointsService.Dto;
using BB.Features.Communication.Friends.Dto;
using BB.Features.Models.Bonus.BingoPoints;
using BB.MonosyneExt;

namespace BB.Features.BingoPoints.Converters
{
    public static class BingoPointsInfoConverter
    {
        public static BingoPointsInfo Convert(GetBingoPointsInfoResponse bingoPointsInfoResponse)
        {
            var contests = bingoPointsInfoResponse.contests;
            var bingoPointsInfo = new BingoPointsInfo
            {
                BonusPoints = contests.status,
                RewardingIntervalStart = contests.startDate.ToServerAdjustedDateTime(ServerTime.Now),
                RewardingIntervalEnd = contests.endDate.ToServerAdjustedDateTime(ServerTime.Now),
                RewardItems = ConvertRewardsItems(contests.milestones),
                CloseDate = bingoPointsInfoResponse.turnOffDateTs.ToServerAdjustedDateTime(ServerTime.Now)
            };
            return bingoPointsInfo;
        }

        private static BingoPointsRewardItemInfo[] ConvertRewardsItems(MilestonesDto[] millistonesDto)
        {
            // Each milestone maps one-to-one, in order: goal.collected to IsCollected,
            // goal.completed to IsAvailableToCollect, goal.remaining to RemainingPoints and
            // goal.destination to PointsToCollect. For example, destination 100 with remaining 40
            // gives PointsToCollect 100 and RemainingPoints 40.
            var convertedRewards = millistonesDto.Select(milestone => new BingoPointsRewardItemInfo
                                                 {
                                                     Id = milestone.id,
                                                     Amount = milestone.reward.amount,
                                                     IsCollected = milestone.goal.collected,
                                                     IsAvailableToCollect = milestone.goal.completed,
                                                     RemainingPoints = milestone.goal.remaining,
                                                     PointsToCollect = milestone.goal.destination
                                                 })
                                                 .ToList();
            return convertedRewards.ToArray();
        }
    }
}
