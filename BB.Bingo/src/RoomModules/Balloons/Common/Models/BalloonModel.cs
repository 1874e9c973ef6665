/*
 * Immutable data for one balloon in a round: its id, route, skin, fly time in milliseconds and
 * optional rewards. The views factory uses RouteNumber to pick the route view and config, SkinName
 * to pick the item view, and RewardViews to fill the rewards.
 */
using BB.Features.Models.Rewards;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Balloons.Common.Models
{
    internal class BalloonModel
    {
        public readonly string BalloonUuid;
        public readonly int RouteNumber;
        public readonly string SkinName;
        public readonly int FlyDurationMs;
        public readonly RewardModel[]? RewardViews;

        public BalloonModel(
            string balloonUuid,
            int routeNumber,
            string skinName,
            int flyDurationMs,
            RewardModel[]? rewardViews
        )
        {
            BalloonUuid = balloonUuid;
            RouteNumber = routeNumber;
            SkinName = skinName;
            FlyDurationMs = flyDurationMs;
            RewardViews = rewardViews;
        }
    }
}
