/*
 * Builds the PickCrab round-summary state from the round's claimed PickCrab item-win rewards. It
 * yields no state when none were claimed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomModules.PickCrab.Common;
using BB.Bingo.RoomModules.PickCrab.RoundSummary.Models;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Models.Rewards;
using BB.Features.PickCrab.Common.Models;
using BB.Utils;

namespace BB.Bingo.RoomModules.PickCrab.RoundSummary
{
    internal class PickCrabStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IRoundSummaryRewardsFacade _roundSummaryRewardsFacade;
        private readonly IPickCrabInfoProvider _infoProvider;
        private readonly Func<PickCrabStateParameters, PickCrabState> _createPickCrabStateFunc;

        public PickCrabStatesFactory(IRoundSummaryRewardsFacade roundSummaryRewardsFacade, 
            IPickCrabInfoProvider infoProvider, 
            Func<PickCrabStateParameters, PickCrabState> createPickCrabStateFunc)
        {
            _roundSummaryRewardsFacade = roundSummaryRewardsFacade;
            _infoProvider = infoProvider;
            _createPickCrabStateFunc = createPickCrabStateFunc;
        }
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // Claims the rewards for the PickCrabItemWin event and passes them to the state
            // parameters as its rewards.
            var modRewards = _roundSummaryRewardsFacade.ClaimModRewards(RewardEvent.PickCrabItemWin);
            if (modRewards.Count > 0)
            {
                // Rewards are grouped by item type and sorted by type, and each group's amounts
                // are summed and cast to int. For example, rewards A:3, B:5, A:2 give the items
                // A:5 and B:5.
                var items = modRewards
                    .GroupBy(r => r.Options.PickCrab.ItemType)
                    .OrderBy(g => g.Key)
                    .SelectArray(g => new PickCrabItemsModel(g.Key, (int)g.Sum(r => r.Amount)));

                // CurrentSymbolsBalance fills the totalSymbols parameter and TotalWonSymbols fills
                // wonSymbols.
                var stateParameters = new PickCrabStateParameters(modRewards, items,
                    _infoProvider.RoundModel.CurrentSymbolsBalance,
                    _infoProvider.RoundModel.TotalWonSymbols);

                yield return _createPickCrabStateFunc(stateParameters);
            }
        }
    }
}
