/*
 * Builds the doors feature's round-summary states from claimed bonus rewards and round bar
 * progress. Create is an iterator, so nothing runs until it is enumerated. It yields, in order, an
 * optional win state, an optional progress animation, and a second progress animation from zero
 * when a mini game model exists. Reward claims and the final update of the previous progress value
 * happen during enumeration. If the feature is inactive or enumeration stops early, the previous
 * progress value is not updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomModules.Doors.RoundSummary
{
    internal class DoorsStatesFactory : IRoundSummaryStatesSetFactory
    {
        private const int ProgressMinValue = 0;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly IDoorsInfoProvider _doorsInfoProvider;
        /// <summary>
        /// Factories for state objects, so the factory never constructs states itself.
        /// </summary>
        private readonly Func<DoorsProgressStateParameters, DoorsProgressState> _createProgressStateFunc;
        private readonly Func<DoorsWinStateParameters, DoorsWinState> _createWinStateFunc;

        public DoorsStatesFactory(
            IRoundSummaryRewardsFacade rewardsFacade,
            IDoorsInfoProvider doorsInfoProvider,
            Func<DoorsProgressStateParameters, DoorsProgressState> createProgressStateFunc,
            Func<DoorsWinStateParameters, DoorsWinState> createWinStateFunc)
        {
            _rewardsFacade = rewardsFacade;
            _doorsInfoProvider = doorsInfoProvider;
            _createProgressStateFunc = createProgressStateFunc;
            _createWinStateFunc = createWinStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (!_doorsInfoProvider.IsActive)
            {
                yield break;
            }

            // Both reward events are claimed here, whether or not a win state results.
            if (TryGetParameters(out var winStateParameters))
            {
                yield return _createWinStateFunc(winStateParameters);
            }

            RoundBarModel roundBar = _doorsInfoProvider.RoundModel.RoundBar;
            int previousProgressValue = _doorsInfoProvider.RoundModel.RoundBar.PreviousProgressBarValue;

            // Example: previous 3, value 5, no mini game gives one state from 3 to 5. With a mini
            // game, size 10 and value 2, the states run from 3 to 10 and then from 0 to 2.
            if (roundBar.ProgressBarValue != previousProgressValue || _doorsInfoProvider.MiniGameModel != null)
            {
                int maxRange = _doorsInfoProvider.MiniGameModel != null
                    ? roundBar.ProgressBarSize
                    : roundBar.ProgressBarValue;

                yield return _createProgressStateFunc(new DoorsProgressStateParameters(
                    previousProgressValue,
                    maxRange,
                    roundBar.ProgressBarSize,
                    16));
            }

            if (_doorsInfoProvider.MiniGameModel != null && roundBar.ProgressBarValue > 0)
            {
                yield return _createProgressStateFunc(new DoorsProgressStateParameters(
                    ProgressMinValue,
                    roundBar.ProgressBarValue,
                    roundBar.ProgressBarSize,
                    18));
            }

            // Stores the current value so the next summary starts its animation from here.
            roundBar.PreviousProgressBarValue = roundBar.ProgressBarValue;
        }

        private bool TryGetParameters(out DoorsWinStateParameters parameters)
        {
            IReadOnlyCollection<RewardModel> roundRewardModel =
                _rewardsFacade.ClaimModRewards(RewardEvent.BonusGameFinish);
            IReadOnlyCollection<RewardModel> winRewardModel =
                _rewardsFacade.ClaimModRewards(RewardEvent.BonusGameWin);
            RewardModel rewardContainer = _doorsInfoProvider.RoundModel.RewardContainer;

            // Only the first finish reward is used. All win rewards are passed as a list.
            parameters = roundRewardModel.Any() ?
                new DoorsWinStateParameters(roundRewardModel.First(), winRewardModel.ToList(), rewardContainer) :
                null;

            return roundRewardModel.Any();
        }
    }
}
