/*
 * A room boost holder raises Activated and Expired events and reports whether the boost is active.
 * It drives one timer view that can be set, swapped or cleared, and that view receives the
 * remaining time and state changes.
 */
using System;

namespace BB.Bingo.Room.Common.Boosts
{
    internal interface IBingoRoomBoostHolder : IDisposable
    {
        event Action Activated;
        
        event Action Expired;

        bool IsActive { get; }

        void SetBoostTimerView(IBoostTimerView timerView);
        void ClearBoostTimerView();
        void ChangeBoostTimerView(IBoostTimerView timerView);
    }

    internal interface IBoostTimerView
    {
        void SetTime(TimeSpan timeSpan);
        void SetExpireState();
        void SetActivateState();
        void SetExpiredState();
        void SetActivatedState();
    }
}
