/*
 * Models one round of the pass: its number, the final round number, its state and its reward list.
 * State changes only through Complete and Activate. That is separate from StateTransitions, a list
 * of queued transition kinds that AddTransition appends to in call order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BB.Features.Models.Rewards;

namespace BB.Features.Shared.Components.ProgressPassComponent.Domain.Model
{
    internal class ProgressPassMilestone
    {
        public ProgressPassMilestone(int number, int finalNumber, ProgressPassMilestoneState state, RewardModel[] rewardViews)
        {
            Number = number;
            RewardViews = rewardViews;
            FinalNumber = finalNumber;
            State = state;
        }

        public int Number { get; }
        public int FinalNumber { get; }
        public ProgressPassMilestoneState State { get; private set; }
        public RewardModel[] RewardViews { get; }

        /// <summary>
        /// Stays null until the first AddTransition call, so readers must handle null as well as
        /// empty.
        /// </summary>
        public IList<ProgressPassMilestoneTransitionKind> StateTransitions { get; private set; }

        /// <summary>
        /// Example: with rewards of types A, B, A, passing A returns only the B reward; passing no
        /// types returns every reward.
        /// </summary>
        public RewardModel[] RewardsExcept(params RewardType[] rewardTypesShouldNotBeDisplayed)
        {
            return RewardViews.Where(r => !rewardTypesShouldNotBeDisplayed.Contains(r.Type)).ToArray();
        }

        public RewardModel FirstOrDefaultRewardOfType(RewardType rewardType)
        {
            return RewardViews.FirstOrDefault(r => r.Type == rewardType);
        }

        public bool IsFirst => Number == 1;
        /// <summary>
        /// Compares with the FinalNumber given at construction, not with the milestone's position
        /// in any array.
        /// </summary>
        public bool IsLast => Number == FinalNumber;

        public void AddTransition(ProgressPassMilestoneTransitionKind transitionKind)
        {
            if (StateTransitions == null)
            {
                StateTransitions = new List<ProgressPassMilestoneTransitionKind> { transitionKind };
                return;
            }

            StateTransitions.Add(transitionKind);
        }

        public void Complete()
        {
            State = ProgressPassMilestoneState.Completed;
        }

        public void Activate()
        {
            State = ProgressPassMilestoneState.Active;
        }
    }
}
