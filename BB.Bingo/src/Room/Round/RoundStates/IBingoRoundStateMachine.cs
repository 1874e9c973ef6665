/*
 * Holds the current BingoRoundState and moves to another state through ToState.
 */
using BB.Features.BingoGame;
using Monosyne.Actions;

namespace BB.Bingo.Room.Round.RoundStates
{
    internal interface IBingoRoundStateMachine
    {
        BingoRoundState State { get; }
        void ToState(BingoRoundState state);
    }
}
