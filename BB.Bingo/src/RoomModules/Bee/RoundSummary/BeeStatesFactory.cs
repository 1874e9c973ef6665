/*
 * Builds the ordered list of round-summary states for the bee mini-game from the mini-game model.
 * Create checks the win flag, collects the rewards of milestones crossed this round through
 * GetRewards, splits them with GetSortedRewards, and passes parameter objects to injected state
 * factories. On a win it yields a win state, then a reward-containers state and a progress state,
 * each only when its reward list has items. Otherwise it yields one reward-containers state with
 * every collected reward. Create is an iterator, so the model is read only when the caller
 * enumerates the result, not when Create is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Bee.Common;
using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomModules.Bee.RoundSummary
{
    internal class BeeStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IBffModuleInfoProvider _bffInfoProvider;
        private readonly IBeeInfoProvider _infoProvider;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        /// <summary>
        /// Each delegate builds one state from its parameters, so this factory decides only which
        /// states appear, in what order and with what data.
        /// </summary>
        private readonly Func<BeeWinState.Parameters, BeeWinState> _winStateFactory;
        private readonly Func<BeeProgressState.Parameters, BeeProgressState> _progressStateFactory;
        private readonly Func<BeeRewardContainersState.Parameters, BeeRewardContainersState> _rewardContainersStateFactory;

        public BeeStatesFactory(IBffModuleInfoProvider bffInfoProvider,
                                IBeeInfoProvider infoProvider,
                                IRoundSummaryRewardsFacade rewardsFacade,
                                Func<BeeWinState.Parameters, BeeWinState> winStateFactory,
                                Func<BeeProgressState.Parameters, BeeProgressState> progressStateFactory,
                                Func<BeeRewardContainersState.Parameters, BeeRewardContainersState> rewardContainersStateFactory)
        {
            _bffInfoProvider = bffInfoProvider;
            _infoProvider = infoProvider;
            _rewardsFacade = rewardsFacade;
            _winStateFactory = winStateFactory;
            _progressStateFactory = progressStateFactory;
            _rewardContainersStateFactory = rewardContainersStateFactory;
        }

        /// <summary>
        /// States come out in a fixed order: win, then reward containers, then progress.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (_infoProvider.MiniGameModel.IsWin)
            {
                var currentMilestoneValue = _infoProvider.MiniGameModel.CurrentMilestoneValue;
                var rewards = GetRewards();
                // The tuple is deconstructed by position. summaryRewards receives
                // GetSortedRewards' first element (deduplicated rewards that are not ExtraLoot),
                // and nonSummaryRewards receives its second (the ExtraLoot rewards).
                var (summaryRewards, nonSummaryRewards) = GetSortedRewards(rewards);

                // The win state gets the full reward list for its base parameters and the summary
                // list for its rows.
                yield return _winStateFactory(new BeeWinState.Parameters(rewards,
                                                                         summaryRewards,
                                                                         _infoProvider.ModuleConfig,
                                                                         currentMilestoneValue,
                                                                         _infoProvider.MiniGameModel.AdditionalMilestoneValue,
                                                                         _infoProvider.MiniGameModel.InitialRewardAmountsSet,
                                                                         _infoProvider.MiniGameModel.IsFastModeActive,
                                                                         _bffInfoProvider.ModuleModel!.Payload!.ModeIndex));
                // Example: a win whose rewards are only credits and powerups has no ExtraLoot, so
                // the win state is followed directly by the progress state.
                if (BB.Utils.EnumerableExtensions.Any(nonSummaryRewards))
                {
                    yield return _rewardContainersStateFactory(new BeeRewardContainersState.Parameters(nonSummaryRewards,
                                                                                                       _infoProvider.MiniGameModel.RewardPoints,
                                                                                                       _infoProvider.ModuleConfig,
                                                                                                       _infoProvider.MiniGameModel.IsFastModeActive));
                }
                // When summaryRewards is empty, no progress state is yielded, so the sequence ends
                // after the win state or the containers state.
                if (BB.Utils.EnumerableExtensions.Any(summaryRewards))
                {
                    yield return _progressStateFactory(new BeeProgressState.Parameters(currentMilestoneValue,
                                                                                       _infoProvider.MiniGameModel.AdditionalMilestoneValue,
                                                                                       _infoProvider.MiniGameModel.IsFastModeActive,
                                                                                       _bffInfoProvider.ModuleModel.Payload.ModeIndex,
                                                                                       _infoProvider.MiniGameModel.PreviousMap.Mode.ToAccruedRewardType()));
                }
            }
            else
            {
                // Without a win, rewards are neither deduplicated nor split: every reward from
                // crossed milestones goes to this single containers state.
                yield return _rewardContainersStateFactory(new BeeRewardContainersState.Parameters(GetRewards(),
                                                                                                   _infoProvider.MiniGameModel.RewardPoints,
                                                                                                   _infoProvider.ModuleConfig,
                                                                                                   _infoProvider.MiniGameModel.IsFastModeActive));
            }
        }

        /// <summary>
        /// Sorts the rewards in one pass into Powerups, ExtraLoot and all other types, keeping
        /// input order within each group. The first element holds the other types deduplicated by
        /// Type, followed by Powerups deduplicated by ItemId. The second element holds the
        /// ExtraLoot rewards, with those whose Options.IsExtraLoot is true placed first;
        /// OrderByDescending is stable, so ties keep input order. Example: Credits A, Credits B,
        /// Powerups X (item 1), Powerups Y (item 1), ExtraLoot E gives (A, X) and (E).
        /// </summary>
        private static ValueTuple<IReadOnlyList<RewardModel>, IReadOnlyList<RewardModel>> GetSortedRewards(IReadOnlyList<RewardModel> rewards)
        {
            var summaryRewards = new List<RewardModel>();
            var extraLootRewards = new List<RewardModel>();
            var nonSummaryRewards = new List<RewardModel>();
            
            foreach (var rewardModel in rewards)
            {
                switch (rewardModel.Type)
                {
                    case RewardType.Powerups:
                        summaryRewards.Add(rewardModel);
                        break;
                    case RewardType.ExtraLoot:
                        extraLootRewards.Add(rewardModel);
                        break;
                    default:
                        nonSummaryRewards.Add(rewardModel);
                        break;
                }
            }

            // Only the first reward of each type or item survives. Later ones are dropped, not
            // merged.
            var newNonSummaryRewards = nonSummaryRewards
                                       .DistinctBy(r => r.Type)
                                       .Concat(summaryRewards.DistinctBy(r => r.ItemId))
                                       .ToList();

            var newSummaryRewards = extraLootRewards.OrderByDescending(r => r.Options.IsExtraLoot).ToList();

            return (newNonSummaryRewards, newSummaryRewards);
        }

        /// <summary>
        /// Chooses between two milestone windows by IsBigWinReached. Both results are turned into
        /// lists, so callers can index them and iterate them more than once.
        /// </summary>
        private IReadOnlyList<RewardModel> GetRewards()
        {
            var currentMilestoneValue = _infoProvider.MiniGameModel.CurrentMilestoneValue;
            var previousMilestoneValue = _infoProvider.MiniGameModel.PreviousMilestoneValue;
            return _infoProvider.MiniGameModel.IsBigWinReached
                       ? GetBigWinRewards(previousMilestoneValue, currentMilestoneValue).ToList()
                       : GetWinRewards(currentMilestoneValue, previousMilestoneValue).ToList();
        }
        
        /// <summary>
        /// Takes rewards from two maps. From OldMap it takes milestones that end above
        /// previousMilestoneValue; from CurrentMap, milestones that end at or below
        /// currentMilestoneValue. The same two rules are then applied to additional milestones by
        /// Value. Example: previous 40, current 15, old milestones ending at 30, 50 and 100, and
        /// current ones ending at 10 and 20, gives the rewards of 50 and 100, then 10.
        /// </summary>
        private IEnumerable<RewardModel> GetBigWinRewards(int previousMilestoneValue,
                                                          int currentMilestoneValue)
        {
            foreach (var milestone in _infoProvider.MiniGameModel.OldMap.Milestones)
            {
                if (milestone.EndValue <= previousMilestoneValue)
                {
                    continue;
                }

                foreach (var rewardModel in milestone.Rewards)
                {
                    yield return rewardModel;
                }
            }
            foreach (var milestone in _infoProvider.MiniGameModel.CurrentMap.Milestones)
            {
                if (milestone.EndValue > currentMilestoneValue)
                {
                    continue;
                }

                foreach (var rewardModel in milestone.Rewards)
                {
                    yield return rewardModel;
                }
            }
            foreach (var milestone in _infoProvider.MiniGameModel.OldMap.AdditionalMilestones)
            {
                if (milestone.Value <= previousMilestoneValue)
                {
                    continue;
                }

                foreach (var rewardModel in milestone.Rewards)
                {
                    yield return rewardModel;
                }
            }
            foreach (var milestone in _infoProvider.MiniGameModel.CurrentMap.AdditionalMilestones)
            {
                if (milestone.Value > currentMilestoneValue)
                {
                    continue;
                }

                foreach (var rewardModel in milestone.Rewards)
                {
                    yield return rewardModel;
                }
            }
        }
        
        /// <summary>
        /// Reads only CurrentMap. A milestone counts when its end lies in the range (previous,
        /// current]. Example: previous 20, current 55, and ends at 10, 30, 50 and 60 give 30 and
        /// 50. An end of exactly 20 is excluded; an end of exactly 55 is included.
        /// </summary>
        private IEnumerable<RewardModel> GetWinRewards(int currentMilestoneValue, int previousMilestoneValue)
        {
            foreach (var beeMilestoneModel in _infoProvider.MiniGameModel.CurrentMap.Milestones)
            {
                if (currentMilestoneValue >= beeMilestoneModel.EndValue &&
                    beeMilestoneModel.EndValue > previousMilestoneValue)
                {
                    foreach (var rewardModel in beeMilestoneModel.Rewards)
                    {
                        yield return rewardModel;
                    }
                }
            }
            
            // Additional milestones use the same range on Value and are yielded after all regular
            // milestone rewards.
            foreach (var brAdditionalMilestoneModel in _infoProvider.MiniGameModel.CurrentMap.AdditionalMilestones)
            {
                if (brAdditionalMilestoneModel.Value <= currentMilestoneValue &&
                    brAdditionalMilestoneModel.Value > previousMilestoneValue)
                {
                    foreach (var rewardModel in brAdditionalMilestoneModel.Rewards)
                    {
                        yield return rewardModel;
                    }
                }
            }
        }
    }
}
