/*
 * Contributes at most one summary state: a progress state, only when the feature is active and the
 * round collected at least one item. For example, 0 collected yields an empty sequence, and 3
 * collected yields one state built with 3 and the current balance.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.RoomModules.GemsCards.Common;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;

namespace BB.Bingo.RoomModules.GemsCards.RoundSummary
{
    internal class GemsCardsStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IGemsCardsInfoProvider _gemsCardsInfoProvider;
        private readonly Func<GemsCardsProgressStateParameters, GemsCardsProgressState> _createProgressStateFunc;

        public GemsCardsStatesFactory(IGemsCardsInfoProvider infoProvider,
            Func<GemsCardsProgressStateParameters, GemsCardsProgressState> createProgressStateFunc)
        {
            _gemsCardsInfoProvider = infoProvider;
            _createProgressStateFunc = createProgressStateFunc;
        }

        /// <summary>
        /// This is an iterator, so the checks and the state creation run when the sequence is
        /// enumerated, not when Create is called.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (_gemsCardsInfoProvider.IsActive
                && _gemsCardsInfoProvider.RoundModel.CollectedItemsInRound > 0)
            {
                yield return _createProgressStateFunc(new GemsCardsProgressStateParameters(_gemsCardsInfoProvider.RoundModel.CollectedItemsInRound, _gemsCardsInfoProvider.Balance));
            }
        }
    }
}
