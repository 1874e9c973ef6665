/*
 * Holds one game round in readonly fields: its castle number, status, crab items, jackpot rewards,
 * extra-pick balance and extra-pick features. Start, pick-result and lobby-open data all pass it
 * on as one unit.
 */
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.PickCrab.Common.Models.Game
{
    internal class PickCrabGameModel
    {
        public readonly int CastleNumber;
        public readonly PickCrabGameStatus Status;
        public readonly PickCrabItemModel[] Crabs;
        public readonly RewardModel[] JackpotRewardViews;
        public readonly int ExtraPickBalance;
        public readonly FeatureModel[] FeaturesExtraPick;
        public readonly bool ShowTeaser;

        /// <summary>
        /// ShowTeaser defaults to true, so a caller that leaves out the last argument gets a
        /// teaser; it must pass false to turn the teaser off.
        /// </summary>
        public PickCrabGameModel(int castleNumber,
                                 PickCrabGameStatus status,
                                 PickCrabItemModel[] crabs,
                                 RewardModel[] jackpotRewardViews,
                                 int extraPickBalance,
                                 FeatureModel[] featuresExtraPick,
                                 bool showTeaser = true)
        {
            CastleNumber = castleNumber;
            Status = status;
            Crabs = crabs;
            JackpotRewardViews = jackpotRewardViews;
            ExtraPickBalance = extraPickBalance;
            FeaturesExtraPick = featuresExtraPick;
            ShowTeaser = showTeaser;
        }
    }
}
