/*
 * Declares the public dice event hub. Five events carry int or reward list payloads, and void
 * update methods take matching values. For example, UpdateRoundInfo takes the same int, int and
 * reward list shape that RoundCompleted carries.
 */
using BB.Features.Models.Rewards;
using System;
using System.Collections.Generic;

namespace BB.Features.Dice.Common
{
    public interface IDiceDispatcher
    {
        event Action<int> RollsCountChanged;
        event Action<int> CurrentMissionUpdated;
        event Action<int> ProgressChanged;
        event Action<int, int, IReadOnlyList<RewardModel>> RoundCompleted;
        event Action<IReadOnlyList<RewardModel>> EventCompleted;

        /// <summary>
        /// The amount is a long here but an int in UpdateRollsCount.
        /// </summary>
        void GiveRolls(
            int diceId,
            long amount);

        void UpdateRollsCount(
            int diceId,
            int amount);

        void UpdateCurrentMission(int diceId, int goalId);

        void UpdateProgress(int value);

        void UpdateRoundInfo(
            int currentMission,
            int lastMission,
            IReadOnlyList<RewardModel> currentRewards);

        void UpdateFinalRewards(IReadOnlyList<RewardModel> finalRewards);
    }
}
