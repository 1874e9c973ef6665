/*
 * Decides whether a round summary includes the piggy state. Create reads the info provider's
 * latest BingoInfo and yields one PiggyState only when piggy is enabled and at least one loss card
 * was counted. That state is built through the injected delegate with the collected info and the
 * service's current info model; otherwise the sequence is empty.
 */
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Piggy.Common;
using BB.Bingo.RoomModules.Piggy.Common.Models;
using BB.Bingo.RoomModules.Piggy.RoundSummary;
using BB.Features.Piggy.Common.Data;
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Piggy.RoundSummary
{
    internal class RoundSummaryPiggyStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IPiggyService _piggyService;
        private readonly IPiggyModuleInfoProvider _piggyModuleInfoProvider;
        private readonly Func<PiggyState.PiggyStateParameters, PiggyState> _piggyChefStateFunc;

        public RoundSummaryPiggyStateFactory(
            IPiggyService piggyService,
            IPiggyModuleInfoProvider piggyModuleInfoProvider,
            Func<PiggyState.PiggyStateParameters, PiggyState> piggyChefStateFunc)
        {
            _piggyService = piggyService;
            _piggyModuleInfoProvider = piggyModuleInfoProvider;
            _piggyChefStateFunc = piggyChefStateFunc;
        }

        /// <summary>
        /// This is an iterator method, so BingoInfo is read when the result is enumerated, not when
        /// Create is called.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            PiggyBingoInfo info = _piggyModuleInfoProvider.BingoInfo;
            // For example, enabled with LossCardsCount 0 yields nothing, while LossCardsCount 3
            // yields the piggy state.
            if (info.IsEnabled && info.LossCardsCount > 0)
            {
                yield return _piggyChefStateFunc(new PiggyState.PiggyStateParameters(info, _piggyService.Info));
            }
        }
    }
}
