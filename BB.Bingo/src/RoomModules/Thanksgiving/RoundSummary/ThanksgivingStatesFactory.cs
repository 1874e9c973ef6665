/*
 * Builds the Thanksgiving round-summary states for one round from the provider's summary model. It
 * can produce up to three states in a fixed order: a progress state, a grand rewards state when
 * grand milestone rewards exist, and an additional-level progress state when additional-level
 * rewards exist. Rewards are claimed once per Create call. Only the last state produced receives
 * them; every earlier state gets an empty array, so the rewards are dispatched a single time.
 */
#nullable enable
using System;
using System.Collections.Generic;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundSummary
{
    /// <summary>
    /// Plugs Thanksgiving states into the round summary through IRoundSummaryStatesSetFactory.
    /// </summary>
    internal class ThanksgivingStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IThanksgivingInfoProvider _thanksgivingInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;

        /// <summary>
        /// Injected constructors for the states, so each state gets its own dependencies along with
        /// the parameters built here.
        /// </summary>
        private readonly Func<ThanksgivingProgressState.Parameters, ThanksgivingProgressState> _createProgressStateFunc;
        private readonly Func<ThanksgivingGrandRewardsState.Parameters, ThanksgivingGrandRewardsState> _createGrandMilestoneRewardsStateFunc;

        public ThanksgivingStatesFactory(IThanksgivingInfoProvider thanksgivingInfoProvider,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IRoundSummaryRewardsFacade rewardsFacade,
            Func<ThanksgivingProgressState.Parameters, ThanksgivingProgressState> createProgressStateFunc,
            Func<ThanksgivingGrandRewardsState.Parameters, ThanksgivingGrandRewardsState> createGrandMilestoneRewardsStateFunc)
        {
            _thanksgivingInfoProvider = thanksgivingInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _rewardsFacade = rewardsFacade;
            _createProgressStateFunc = createProgressStateFunc;
            _createGrandMilestoneRewardsStateFunc = createGrandMilestoneRewardsStateFunc;
        }

        /// <summary>
        /// This is an iterator, so nothing below runs, including the reward claim, until the result
        /// is enumerated.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // When the mod is inactive or there is no summary model, no states are produced and no
            // rewards are claimed.
            if (!_thanksgivingInfoProvider.IsActive || _thanksgivingInfoProvider.SummaryModel == null)
            {
                yield break;
            }

            var modeIndex = _bffModuleInfoProvider.SelectedModeIndex;
            var summaryModel = _thanksgivingInfoProvider.SummaryModel;

            // Claims the Thanksgiving summary rewards once here. The checks below decide which
            // single state dispatches them.
            var rewardsToDispatch =
                _rewardsFacade.ClaimModRewards(RewardEvent.MODS_THANKSGIVING_SUMMARY);

            // The regular progress state always comes first, when states exist at all. It gets the
            // claimed rewards only if neither of the later states will be produced.
            yield return _createProgressStateFunc.Invoke(
                new ThanksgivingProgressState.Parameters(
                    order: 48,
                    modeIndex: modeIndex,
                    progress: summaryModel.Progress,
                    boostProgress: summaryModel.BoostProgress,
                    summaryRewards: summaryModel.MilestonesRewards,
                    config: _thanksgivingInfoProvider.Config,
                    fromAdditionalLevel: false,
                    rewardsToDispatch: summaryModel.GrandMilestoneRewards != null || summaryModel.AdditionalLevelMilestonesRewards != null ?
                        Array.Empty<RewardModel>() :
                        rewardsToDispatch
                ));

            // Created only when grand milestone rewards exist. It gets the claimed rewards unless
            // an additional-level state follows it.
            if (summaryModel.GrandMilestoneRewards != null)
            {
                yield return _createGrandMilestoneRewardsStateFunc.Invoke(
                    new ThanksgivingGrandRewardsState.Parameters(
                        summaryRewards: summaryModel.GrandMilestoneRewards,
                        config: _thanksgivingInfoProvider.Config,
                        rewardsToDispatch: summaryModel.AdditionalLevelMilestonesRewards != null ? 
                            Array.Empty<RewardModel>() : 
                            rewardsToDispatch
                    ));
            }

            // The additional-level state is always the last one produced when it exists, so it
            // always gets the claimed rewards. Its progress and boost are 0, so it skips the
            // progress and boost animations.
            if (summaryModel.AdditionalLevelMilestonesRewards != null)
            {
                yield return _createProgressStateFunc.Invoke(
                    new ThanksgivingProgressState.Parameters(
                        order: 50,
                        modeIndex: modeIndex, progress: 0, boostProgress: 0,
                        summaryRewards: summaryModel.AdditionalLevelMilestonesRewards,
                        config: _thanksgivingInfoProvider.Config,
                        fromAdditionalLevel: true,
                        rewardsToDispatch: rewardsToDispatch
                    ));
            }
        }
    }
}
