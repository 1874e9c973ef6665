/*
 * Drives a sync button that flips between a friend count and a countdown. SetupTimer passes the
 * expiry date to the countdown component and creates a flip GameTimer that runs on the button's
 * frame pulse. Each time that timer elapses, the button toggles between the two faces. When the
 * countdown finishes, or on Dispose, the handlers are removed and the flip timer is stopped. On
 * finish, the button also flips back to the count if the timer face was showing.
 */
using System;
using BB.Features.Bsn.SyncFbFriends.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.App.Panels.Side.Friends.FriendsCenter.Views
{
    class FriendsCenterSyncButtonComponent : IFriendsCenterSyncButtonComponent
    {
        private readonly SyncAllFbFriendsTimerComponent _timerComponent;
        private readonly IControlComponentHolder _buttonSyncStates;
        private readonly AbstractTextRendererNode _friendsCount;
        private GameTimer _flipTimer;
        /// <summary>
        /// Tracks which face is showing: false for the count, true for the timer.
        /// </summary>
        private bool _isTimerShown;
        
        public FriendsCenterSyncButtonComponent(AbstractNode rootNode)
        {
            _timerComponent = new SyncAllFbFriendsTimerComponent(rootNode);
            _buttonSyncStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_sync_state");
            _friendsCount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("sync_friends_count");
        }

        /// <summary>
        /// Caps the displayed number: amount 120 with limit 99 shows "99+", while 99 shows "99".
        /// </summary>
        public void SetFriendsToSync(int amount, int friendsDisplayLimit)
        {
            _friendsCount.SetText(amount > friendsDisplayLimit ? $"{friendsDisplayLimit}+" : amount.ToString());
        }

        public void SetupTimer(DateTime expirationDate, int timeToFlip)
        {
            _timerComponent.SetupTimer(expirationDate);
            _flipTimer = new GameTimer(timeToFlip, _buttonSyncStates.FramePulse, GameTimer.TimerMode.Normal);
            _timerComponent.Finished += OnTimerFinished;
            _flipTimer.Elapsed += OnFlipTimerElapsed;
        }
        
        public void Dispose()
        {
            CleanUpTimer();
        }

        private void OnTimerFinished()
        {
            CleanUpTimer();
            if (_isTimerShown)
            {
                ToggleTimer();
            }
        }

        /// <summary>
        /// The null check makes cleanup run only once, so a finish followed by Dispose doesn't
        /// unsubscribe or stop the timer a second time.
        /// </summary>
        private void CleanUpTimer()
        {
            if (_flipTimer != null)
            {
                _timerComponent.Finished -= OnTimerFinished;
                _flipTimer.Elapsed -= OnFlipTimerElapsed;

                _flipTimer.Stop();
                _flipTimer = null;
            }
        }

        private void OnFlipTimerElapsed()
        {
            ToggleTimer();
        }

        /// <summary>
        /// The transition is chosen from the current face before the flag flips: with the count
        /// showing it plays "from_count_to_timer" and then sets the flag to true.
        /// </summary>
        private void ToggleTimer()
        {
            _buttonSyncStates.ToState(_isTimerShown ? "from_timer_to_count" : "from_count_to_timer");
            _isTimerShown = !_isTimerShown;
        }
    }
}
