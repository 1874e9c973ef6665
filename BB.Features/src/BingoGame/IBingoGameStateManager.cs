/*
 * Stores the player's current BingoUserState so it can be set and read back, and can be disposed.
 */
using System;

namespace BB.Features.BingoGame
{
    public interface IBingoGameStateManager: IDisposable
    {
        void SetUserState(BingoUserState state);
        BingoUserState GetCurrentUserState();
    }
}
