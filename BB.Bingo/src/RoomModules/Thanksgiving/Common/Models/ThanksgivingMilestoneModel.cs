/*
 * Describes one milestone on a tier track: its number, raw and balanced positions, completion
 * flags and rewards. The constructor splits the rewards so that TicketVIPSpin rewards never appear
 * in MainRewards. The first of them, if there is one, becomes AdditionalReward.
 */
using BB.Features.Models.Rewards;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingMilestoneModel
    {
        public readonly int Number;
        public readonly int Position;
        public readonly int BalancedPosition;
        public readonly bool IsCompleted;
        public readonly bool IsLast;
        public readonly bool WillBeCompleted;
        public readonly IReadOnlyList<RewardModel> TotalRewards;
        public IReadOnlyList<RewardModel> MainRewards { get; }
        public RewardModel AdditionalReward { get; }
        /// <summary>
        /// True when at least one TicketVIPSpin reward was passed in.
        /// </summary>
        public bool WithAdditionalReward => AdditionalReward != null;

        public ThanksgivingMilestoneModel(int number, int position, int balancedPosition, bool isCompleted, bool isLast, IReadOnlyList<RewardModel> rewards, bool willBeCompleted)
        {
            Number = number;
            Position = position;
            BalancedPosition = balancedPosition;
            IsCompleted = isCompleted;
            IsLast = isLast;
            WillBeCompleted = willBeCompleted;
            TotalRewards = rewards;
            // Example: with rewards [coins, VIP spin A, VIP spin B], MainRewards is [coins] and
            // AdditionalReward is A. B stays only in TotalRewards. Passing null rewards makes
            // Where throw.
            MainRewards = rewards.Where(x => x.Type != RewardType.TicketVIPSpin).ToList();
            AdditionalReward = rewards.FirstOrDefault(x => x.Type == RewardType.TicketVIPSpin);
        }
    }
}
