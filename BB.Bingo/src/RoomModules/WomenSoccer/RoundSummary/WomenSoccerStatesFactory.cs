/*
 * Builds the soccer mod's round summary states from the info provider's summary model. Nothing is
 * produced when the mod is inactive or has no model. Otherwise the states come in a fixed order:
 * ball progress, milestone rewards, one state for each grand milestone tier, then the rewards
 * dispatcher. Each state is made through an injected factory delegate, and parts with nothing to
 * show are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.Room.Round.Common;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundSummary
{
    internal class WomenSoccerStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IWomenSoccerInfoProvider _womenSoccerInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        
        private readonly Func<WomenSoccerProgressState.Parameters, WomenSoccerProgressState> _createProgressStateFunc;
        private readonly Func<WomenSoccerMilestonesRewardsState.Parameters, WomenSoccerMilestonesRewardsState> _createMilestonesRewardsStateFunc;
        private readonly Func<WomenSoccerGrandMilestoneRewardsState.Parameters, WomenSoccerGrandMilestoneRewardsState> _createGrandMilestoneRewardsStateFunc;
        private readonly Func<RoundSummaryStateParameters, WomenSoccerRewardsDispatcherState> _createRewardsDispatcherStateFunc;

        public WomenSoccerStatesFactory(IWomenSoccerInfoProvider womenSoccerInfoProvider, 
            IBffModuleInfoProvider bffModuleInfoProvider,
            Func<WomenSoccerProgressState.Parameters, WomenSoccerProgressState> createProgressStateFunc,
            Func<WomenSoccerMilestonesRewardsState.Parameters, WomenSoccerMilestonesRewardsState> createMilestonesRewardsStateFunc,
            Func<WomenSoccerGrandMilestoneRewardsState.Parameters, WomenSoccerGrandMilestoneRewardsState> createGrandMilestoneRewardsStateFunc,
            Func<RoundSummaryStateParameters, WomenSoccerRewardsDispatcherState> createRewardsDispatcherStateFunc)
        {
            _womenSoccerInfoProvider = womenSoccerInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _createProgressStateFunc = createProgressStateFunc;
            _createMilestonesRewardsStateFunc = createMilestonesRewardsStateFunc;
            _createGrandMilestoneRewardsStateFunc = createGrandMilestoneRewardsStateFunc;
            _createRewardsDispatcherStateFunc = createRewardsDispatcherStateFunc;
        }

        /// <summary>
        /// As an iterator, this body runs only when the result is enumerated, so the provider is
        /// read at that time. Enumerating again reads it again and creates new states.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            var summaryModel = _womenSoccerInfoProvider.SummaryModel;
            if (!_womenSoccerInfoProvider.IsActive) yield break;
            
            if (summaryModel == null) yield break;
            
            var modeIndex = _bffModuleInfoProvider.SelectedModeIndex;

            // A round with 0 bingos skips the progress state; 3 bingos give a progress state with
            // the count 3.
            if (summaryModel.BingosCount > 0)
            {
                yield return _createProgressStateFunc.Invoke(
                    new WomenSoccerProgressState.Parameters(modeIndex, summaryModel.BingosCount));
            }

            if (summaryModel.ShowingMilestonesRewards.Any())
            {
                yield return _createMilestonesRewardsStateFunc.Invoke(
                    new WomenSoccerMilestonesRewardsState.Parameters(modeIndex, summaryModel.IsBoostActive,
                        summaryModel.ShowingMilestonesRewards));
            }

            // Each grand milestone model gets its own state, in list order. An empty list yields
            // none, and tiers 1 and 2 yield two states.
            foreach (var model in summaryModel.GrandMilestoneRewardsModels)
            {
                yield return _createGrandMilestoneRewardsStateFunc.Invoke(
                    new WomenSoccerGrandMilestoneRewardsState.Parameters(modeIndex, model.TierNumber,
                        model.ShowingRewards));
            }

            // The dispatcher comes last, and only when there are rewards to dispatch.
            if (summaryModel.RewardsToDispatch.Any())
            {
                yield return _createRewardsDispatcherStateFunc.Invoke(new RoundSummaryStateParameters(
                    summaryModel.RewardsToDispatch));
            }
        }
    }
}
