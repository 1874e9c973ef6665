/*
 * Looks at each check-updates response and raises RecoveryRewardsReceived when any reward in it
 * comes from the recovery event.
 */
namespace BB.Features.RewardsRecovery
{
    using System;
    using System.Linq;
    using BB.Features.Communication;
    using BB.Features.Communication.Rewards.Dto;
    using BB.Features.Communication.User.Model;
    using BB.Features.Models.Rewards;

    internal class RewardsRecoveryProcessor : ICheckUpdatesResponseProcessor, IRewardRecoveryEventProducer
    {
        public void Process(CheckUpdatesResponse response)
        {
            ProcessRecoveryRewards(response);
        }

        private void ProcessRecoveryRewards(IDataEnumerator<RewardDto> enumerator)
        {
            // Any stops at the first recovery reward, so the event fires at most once per
            // response, however many recovery rewards arrive.
            if (enumerator.Enumerate().Any(r => r.event_id == RewardEvent.Recovery))
            {
                RecoveryRewardsReceived.Invoke();
            }
        }

        /// <summary>
        /// Starts with an empty handler, so Invoke never runs on a null delegate.
        /// </summary>
        public event Action RecoveryRewardsReceived = () => { };
    }
}
