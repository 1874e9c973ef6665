/*
 * Holds the current BingoUserState and moves to another state through ToState.
 */
using BB.Features.BingoGame;
using Monosyne.Actions;

namespace BB.Bingo.Room.Round.UserStates
{
    internal interface IBingoUserStateMachine
    {
        BingoUserState State { get; }
        void ToState(BingoUserState state);
    }
}
