/*
 * Decides which horse-race round-summary states to produce, and builds their parameters from the
 * race info provider. Create is an iterator, so its body runs only when the returned sequence is
 * enumerated. It yields nothing when the race is inactive or earned no moves. Otherwise it yields
 * a progress state, and a milestone state only when milestones were completed. Milestone rewards
 * are merged by type, except Collection rewards, and the mod rewards for the general reward offer
 * are claimed while the milestone parameters are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomModules.HorseRace.Common;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.HorseRace.RoundSummary
{
    /// <summary>
    /// State construction goes through injected delegates, so this class only assembles the
    /// parameter objects.
    /// </summary>
    internal class HorseRaceStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IHorseRaceInfoProvider _horseRaceInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly Func<HorseRaceProgressState.Parameters, HorseRaceProgressState> _createProgressStateFunc;
        private readonly Func<HorseRaceCompleteMilestoneState.Parameters, HorseRaceCompleteMilestoneState> _createCompleteMilestoneStateFunc;
        
        public HorseRaceStatesFactory(
            IHorseRaceInfoProvider horseRaceInfoProvider, 
            IBffModuleInfoProvider bffModuleInfoProvider,
            IRoundSummaryRewardsFacade rewardsFacade,
            Func<HorseRaceProgressState.Parameters, HorseRaceProgressState> createProgressStateFunc,
            Func<HorseRaceCompleteMilestoneState.Parameters, HorseRaceCompleteMilestoneState> createCompleteMilestoneStateFunc)
        {
            _horseRaceInfoProvider = horseRaceInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _rewardsFacade = rewardsFacade;
            _createProgressStateFunc = createProgressStateFunc;
            _createCompleteMilestoneStateFunc = createCompleteMilestoneStateFunc;
        }
        
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // Either condition leaves nothing to show: an inactive race, or zero MinigameMoves
            // earned this round.
            if (!_horseRaceInfoProvider.IsActive || _horseRaceInfoProvider.GameModel.MinigameMoves == 0)
            {
                yield break;
            }

            // Falls back to the current mode index when no mode is selected. Either way, modeIndex
            // ends up passed to the progress view as its mode.
            if (!_bffModuleInfoProvider.TryGetSelectedModeIndex(out var modeIndex))
            {
                modeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
            }
            
            // Order 46 here and 47 for the milestone state below.
            yield return _createProgressStateFunc.Invoke(new HorseRaceProgressState.Parameters(
                46, 
                _horseRaceInfoProvider.GameModel.MinigameMoves,
                modeIndex));
            
            // With no completed milestones, the sequence ends after the progress state, and
            // ClaimModRewards is never called.
            if (_horseRaceInfoProvider.GameModel.CompletedMilestones.Count > 0)
            {
                yield return _createCompleteMilestoneStateFunc.Invoke(CreateCompleteMilestoneParameters());
            }
        }

        private HorseRaceCompleteMilestoneState.Parameters CreateCompleteMilestoneParameters()
        {
            var milestoneRewardModels = new List<HorseRaceSummaryMilestoneRewardModel>();
            
            foreach (var milestoneModel in _horseRaceInfoProvider.GameModel.CompletedMilestones)
            {
                // Non-Collection rewards are merged one per type and sorted by type. Collection
                // rewards are then appended as they are. For example, [A 10, Collection c, A 5, B
                // 2] becomes [A 15, B 2, c], assuming type A sorts before B.
                var generalRewards = AggregateRewards(milestoneModel.Rewards
                    .Where(r => r.Type != RewardType.Collection).ToList()).ToList();

                var notAggregatedRewards = milestoneModel.Rewards.Where(r => r.Type == RewardType.Collection);
                generalRewards.AddRange(notAggregatedRewards);
                
                milestoneRewardModels.Add(new HorseRaceSummaryMilestoneRewardModel(milestoneModel.Tier, milestoneModel.Milestone, milestoneModel.Type, milestoneModel.Place, generalRewards));
            }
            
            // The claimed rewards go to the state's base parameters. This call runs each time this
            // method runs.
            var rewards = _rewardsFacade.ClaimModRewards(RewardEvent.HorseRaceGeneralRewardOffer);
            
            return new HorseRaceCompleteMilestoneState.Parameters(47, rewards, milestoneRewardModels, _horseRaceInfoProvider.Config);
        }

        /// <summary>
        /// GroupBy keeps first-appearance order, and OrderBy then sorts the merged rewards by the
        /// RewardType value. Empty input gives an empty list.
        /// </summary>
        private static IReadOnlyList<RewardModel> AggregateRewards(IReadOnlyList<RewardModel> rewards)
        {
            return rewards
                .GroupBy(g => g.Type)
                .Select(MergeRewardsToOne)
                .OrderBy(o => o.Type)
                .ToList();
        }

        private static RewardModel MergeRewardsToOne(IGrouping<RewardType, RewardModel> rewards)
        {
            var firstReward = rewards.First();
            // The first reward of each group stands in for the whole group: its Amount is set to
            // the group's total. For amounts 10 and 5, Amount becomes 15.
            firstReward.Amount = rewards.Sum(reward => reward.Amount);

            return firstReward;
        }
    }
}
