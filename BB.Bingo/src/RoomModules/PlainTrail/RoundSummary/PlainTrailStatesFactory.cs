/*
 * Builds the PlainTrail round summary states from the provider's summary model. No states come out
 * when the model is null. Otherwise there is a milestones state when there are milestone rewards
 * to show, one grand state per grand milestone model, and a dispatcher state when there are
 * rewards to dispatch, in that order, each with the selected mode index. As an example, a model
 * with milestone rewards, two grand milestones and rewards to dispatch gives four states:
 * milestones, grand, grand, dispatcher. Because Create is an iterator, the model and mode are read
 * when the sequence is enumerated, not when Create is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.PlainTrail.RoundSummary
{
    internal class PlainTrailStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IPlainTrailInfoProvider _plainTrailInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        /// <summary>
        /// Creation delegates keep state construction, with the states' own dependencies, outside
        /// this factory.
        /// </summary>
        private readonly Func<PlainTrailMilestonesRewardsState.Parameters, PlainTrailMilestonesRewardsState>
            _createMilestonesRewardsStateFunc;

        private readonly Func<PlainTrailGrandMilestoneRewardsState.Parameters, PlainTrailGrandMilestoneRewardsState>
            _createGrandMilestoneRewardsStateFunc;

        private readonly Func<RoundSummaryStateParameters, PlainTrailRewardsDispatcherState>
            _createRewardsDispatcherStateFunc;

        public PlainTrailStatesFactory(
            IPlainTrailInfoProvider plainTrailInfoProvider,
            IBffModuleInfoProvider bffModuleInfoProvider,
            Func<PlainTrailMilestonesRewardsState.Parameters, PlainTrailMilestonesRewardsState>
                createMilestonesRewardsStateFunc,
            Func<PlainTrailGrandMilestoneRewardsState.Parameters, PlainTrailGrandMilestoneRewardsState>
                createGrandMilestoneRewardsStateFunc,
            Func<RoundSummaryStateParameters, PlainTrailRewardsDispatcherState> createRewardsDispatcherStateFunc)
        {
            _plainTrailInfoProvider = plainTrailInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _createMilestonesRewardsStateFunc = createMilestonesRewardsStateFunc;
            _createGrandMilestoneRewardsStateFunc = createGrandMilestoneRewardsStateFunc;
            _createRewardsDispatcherStateFunc = createRewardsDispatcherStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            var summaryModel = _plainTrailInfoProvider.SummaryModel;
            if (summaryModel is null)
            {
                yield break;
            }

            // A single mode index is read per enumeration and passed to every state that loads a
            // view.
            var modeIndex = _bffModuleInfoProvider.SelectedModeIndex;

            // An empty milestone list produces no milestones state.
            if (summaryModel.ShowingMilestonesRewards.Any())
            {
                yield return _createMilestonesRewardsStateFunc(
                    new PlainTrailMilestonesRewardsState.Parameters(modeIndex, summaryModel.ShowingMilestonesRewards));
            }

            // Each grand milestone gets its own state, showing only that milestone's rewards.
            foreach (var grand in summaryModel.GrandMilestoneRewardsModels)
            {
                yield return _createGrandMilestoneRewardsStateFunc(
                    new PlainTrailGrandMilestoneRewardsState.Parameters(modeIndex, grand.ShowingRewards));
            }

            // The dispatcher's rewards go to the base state parameters, unlike the display states,
            // which pass an empty array there.
            if (summaryModel.RewardsToDispatch.Any())
            {
                yield return _createRewardsDispatcherStateFunc(
                    new RoundSummaryStateParameters(summaryModel.RewardsToDispatch));
            }
        }
    }
}
