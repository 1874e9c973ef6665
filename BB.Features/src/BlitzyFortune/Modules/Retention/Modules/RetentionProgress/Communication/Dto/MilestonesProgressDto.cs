/*
 * Holds the milestone progress update as received. It exposes its reward list through Enumerate,
 * which hands out the rewards or an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Utils;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Dto
{
    internal class MilestonesProgressDto : IDataEnumerator<RewardDto>
    {
        public int previousStep;
        public int currentStep;
        public bool userMustUseRescueWheel;
        public bool userReceivedRescueWheel;
        public RewardDto[] milestoneRewards;

        /// <summary>
        /// Returns the array itself when it has items. Otherwise it returns Enumerable.Empty, so
        /// callers can enumerate without a null check.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate()
        {
            if (!milestoneRewards.IsNullOrEmpty())
            {
                return milestoneRewards;
            }

            return Enumerable.Empty<RewardDto>();
        }
    }
}
