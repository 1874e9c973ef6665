/*
 * A disposable unit that only applies a boost on or off state.
 */
using System;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    internal interface IWomenSoccerBoostTimerUnit : IDisposable
    {
        void ApplyBoostState(bool isBoostActive);
    }
}
