/*
 * Supplies the big-win round-summary states. It claims the mod rewards for the BigWinJackpot and
 * JackpotWheel events and yields a BigWinState if there are any. It then claims the big-win wheel
 * rewards and yields a BigWinWheelState if there are any. A caller can therefore receive zero, one
 * or two states.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.BigWin.Common;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary
{
    internal class BigWinStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly Func<RoundSummaryStateParameters, BigWinState> _createBigWinStateFunc;
        private readonly Func<BigWinWheelState.BigWinWheelStateParameters, BigWinWheelState> _bigWinWheelStateFactory;
        private readonly IRoundSummaryRewardsFacade _rewardFacade;
        private readonly IBigWinInfoProvider _bigWinInfoProvider;

        public BigWinStatesFactory(
            Func<RoundSummaryStateParameters, BigWinState> createBigWinStateFunc,
            Func<BigWinWheelState.BigWinWheelStateParameters, BigWinWheelState> bigWinWheelStateFactory,
            IRoundSummaryRewardsFacade rewardFacade,
            IBigWinInfoProvider bigWinInfoProvider)
        {
            _createBigWinStateFunc = createBigWinStateFunc;
            _bigWinWheelStateFactory = bigWinWheelStateFactory;
            _rewardFacade = rewardFacade;
            _bigWinInfoProvider = bigWinInfoProvider;
        }

        /// <summary>
        /// As an iterator, nothing is claimed until enumeration begins, and the wheel rewards are
        /// claimed only once enumeration moves past the first state. Enumerating the result again
        /// claims again.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            var rewards = _rewardFacade.ClaimModRewards(RewardEvent.BigWinJackpot, RewardEvent.JackpotWheel);

            // An empty claim yields no state, so a summary without big-win rewards gets no big-win
            // screen.
            if (rewards.Count > 0)
            {
                var parameters = new RoundSummaryStateParameters(rewards);
                yield return _createBigWinStateFunc(parameters);
            }

            rewards = _rewardFacade.ClaimBigWinWheelRewards();

            if (rewards.Count > 0)
            {
                // Config is read at enumeration time and was set during module loading, possibly
                // to the default. The wheel state uses only the first of these rewards.
                var parameters = new BigWinWheelState.BigWinWheelStateParameters(
                    _bigWinInfoProvider.Config.RoundSummaryConfig,
                    rewards);
                yield return _bigWinWheelStateFactory(parameters);
            }
        }
    }
}
