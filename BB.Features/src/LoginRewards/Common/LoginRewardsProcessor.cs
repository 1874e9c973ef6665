/*
 * Raises LoginRewardsReceived after each check-updates response whenever the rewards manager lists
 * any login rewards. The response itself is not read.
 */
using System;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.User.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;

namespace BB.Features.LoginRewards.Common
{
    internal class LoginRewardsProcessor : ICheckUpdatesResponseProcessor, ILoginRewardsEventProducer
    {
        private readonly IRewardsManager _rewardsManager;

        /// <summary>
        /// The event starts with an empty handler, so Process can raise it without a null check.
        /// </summary>
        public event Action LoginRewardsReceived = () => { };

        public LoginRewardsProcessor(
            IRewardsManager rewardsManager
        )
        {
            _rewardsManager = rewardsManager;
        }

        public void Process(CheckUpdatesResponse response)
        {
            if (_rewardsManager.List(RewardEvent.LoginRewards).Any())
                LoginRewardsReceived();
        }
    }
}
