/*
 * Relays dice progress changes to listeners through C# events. For rolls and the current mission
 * it first writes the value into the featured-dock badge repository under ItemType.Dice and the
 * given dice id. Progress, round and final-reward updates are only notifications and store
 * nothing.
 */
using System;
using System.Collections.Generic;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Dice.Common
{
    internal class DiceDispatcher : IDiceDispatcher
    {
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;

        /// <summary>
        /// Each event starts with an empty handler, so Invoke works without a null check when
        /// nobody has subscribed.
        /// </summary>
        public event Action<int> RollsCountChanged = _ => {};
        public event Action<int> CurrentMissionUpdated = _ => {};  
        public event Action<int> ProgressChanged = _ => {};
        public event Action<int, int, IReadOnlyList<RewardModel>> RoundCompleted = (_, __, ___) => {};
        public event Action<IReadOnlyList<RewardModel>> EventCompleted = _ => {}; 
        
        public DiceDispatcher(IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository)
        {
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
        }
        
        /// <summary>
        /// Adds to the stored counter: a counter of 3 with amount 2 becomes 5, is written back and
        /// announced. If the repository has no counter for this dice id, nothing is stored and no
        /// event fires.
        /// </summary>
        public void GiveRolls(int diceId, long amount)
        {
            if (_featuredDocksBadgeDataRepository.TryGetCounter(ItemType.Dice, diceId, out var currentRollsCount))
            {
                currentRollsCount += (int) amount;
                _featuredDocksBadgeDataRepository.UpdateCounter(ItemType.Dice, diceId, currentRollsCount);
                
                RollsCountChanged.Invoke(currentRollsCount);
            }
        }

        /// <summary>
        /// Unlike GiveRolls, this overwrites the counter with an absolute value without first
        /// checking that a counter exists, and always raises RollsCountChanged.
        /// </summary>
        public void UpdateRollsCount(int diceId, int amount)
        {
            _featuredDocksBadgeDataRepository.UpdateCounter(ItemType.Dice, diceId, amount);
            RollsCountChanged.Invoke(amount);
        }

        /// <summary>
        /// Stores goalId as the current mission for this dice id before notifying listeners.
        /// </summary>
        public void UpdateCurrentMission(int diceId, int goalId)
        {
           _featuredDocksBadgeDataRepository.UpdateCurrentMission(ItemType.Dice, diceId, goalId);
           CurrentMissionUpdated.Invoke(goalId);
        }

        public void UpdateProgress(int value)
        {
            ProgressChanged.Invoke(value);
        }

        public void UpdateRoundInfo(int currentMission, int lastMission, IReadOnlyList<RewardModel> currentRewards)
        {
            RoundCompleted.Invoke(currentMission, lastMission, currentRewards);
        }

        public void UpdateFinalRewards(IReadOnlyList<RewardModel> finalRewards)
        {
            EventCompleted.Invoke(finalRewards);
        }
    }
}
