/*
 * Handles each check-updates response by calling ClaimAll for the BingoRound reward type; the
 * response's contents are not read.
 */
using BB.Features.Communication;
using BB.Features.Communication.User.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;

namespace BB.Features.CityFreeRounds
{
    public class BingoRoundsUpdateProcessor : ICheckUpdatesResponseProcessor
    {
        private readonly IRewardsManager _rewardsManager;

        public BingoRoundsUpdateProcessor(IRewardsManager rewardsManager)
        {
            _rewardsManager = rewardsManager;
        }

        public void Process(CheckUpdatesResponse response)
        {
            _rewardsManager.ClaimAll(RewardType.BingoRound);
        }
    }
}
