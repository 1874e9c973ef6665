/*
 * Produces one cards summary state for a round that has card rewards, passing the rewards, the
 * round's card count and the double XP flag; otherwise it yields nothing.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;

namespace BB.Bingo.RoomBasis.Bingo90.RoundSummary.CardsState
{
    internal class Bingo90CardsStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly Func<Bingo90CardsState.Parameters, Bingo90CardsState> _createBingoCardsStateFunc;

        public Bingo90CardsStateFactory(Func<Bingo90CardsState.Parameters, Bingo90CardsState> createBingoCardsStateFunc)
        {
            _createBingoCardsStateFunc = createBingoCardsStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // An empty CardsRewards list yields no state, so the cards step is left out of the
            // summary.
            if (context.CardsRewards.Count > 0)
            {
                var cardsStateParameters = new Bingo90CardsState.Parameters(
                    context.CardsRewards,
                    context.RoundInfo.CardCount,
                    context.RoundInfo.DoubleXpModActive
                    );
                yield return _createBingoCardsStateFunc.Invoke(cardsStateParameters);
            }
        }
    }
}
