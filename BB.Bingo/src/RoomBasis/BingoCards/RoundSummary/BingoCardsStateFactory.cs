/*
 * Supplies the round summary with the bingo cards state: it yields one state when the round has at
 * least one card reward and nothing otherwise. The state's parameters are filled from the
 * context's card rewards, card count and double-XP flag.
 */
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Composition.Infra;
using Ioc;
using System.Collections.Generic;
using JetBrains.Annotations;
using System;

namespace BB.Bingo.RoomBasis.BingoCards.RoundSummary
{
    [UsedImplicitly]
    internal class BingoCardsStateFactory:
        IRoundSummaryStatesSetFactory
    {
        [NotNull] private readonly Func<BingoCardsState.Parameters, BingoCardsState> _createBingoCardsStateFunc;

        public BingoCardsStateFactory([NotNull] Func<BingoCardsState.Parameters, BingoCardsState> createBingoCardsStateFunc)
        {
            _createBingoCardsStateFunc = createBingoCardsStateFunc;
        }

        [ItemNotNull]
        [NotNull]
        public IEnumerable<RoundSummaryState> Create([NotNull] RoundSummaryContext context)
        {
            // Create is an iterator, so the context is read only when the result is enumerated; an
            // empty CardsRewards yields an empty sequence.
            if (context.CardsRewards.Count > 0)
            {
                BingoCardsState.Parameters parameters = new BingoCardsState.Parameters(
                    context.CardsRewards,
                    context.RoundInfo.CardCount,
                    context.RoundInfo.DoubleXpModActive);
                yield return _createBingoCardsStateFunc(parameters);
            }
        }
    }
}
