/*
 * Shows the time left until an expiration date in the "finish_time" text, using a Countdown driven
 * by the game's frame pulse. Nothing runs until SetupTimer is called. When the countdown stops,
 * the timer can be hidden and Finished is raised. Dispose detaches the handlers and disposes the
 * countdown.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.SyncFbFriends.Views
{
    public class SyncAllFbFriendsTimerComponent : ISyncAllFbFriendsComponent, IDisposable
    {
        public event Action Finished = () => { }; 
            
        private readonly AbstractTextRendererNode _timerCounter;
        private readonly IControlComponentHolder _timerStates;
        private readonly Countdown _countdown;

        private bool _hideIfExpired;

        public SyncAllFbFriendsTimerComponent(AbstractNode node)
        {
            _timerCounter = node.FindByIdAndVerify<AbstractTextRendererNode>(id: "finish_time");
            _timerStates = node.FindByIdAndVerify<IControlComponentHolder>(id: "timer");
            // The countdown ticks on the frame pulse of the game that owns the text node.
            _countdown = new Countdown(_timerCounter.Game.FramePulse);
            
            _countdown.Updated += OnCountdownUpdated;
            _countdown.Stopped += OnCountdownStopped;
        }

        /// <summary>
        /// hideIfExpired is stored first because HandleExpired reads it, both here and when the
        /// countdown stops later.
        /// </summary>
        /// <summary>
        /// The form BB.App's friends centre sync button calls: the timer stays shown once it expires.
        /// </summary>
        public void SetupTimer(DateTime expirationDate)
        {
            SetupTimer(expirationDate, false);
        }

        public void SetupTimer(DateTime expirationDate, bool hideIfExpired)
        {
            _hideIfExpired = hideIfExpired;
            var currentDate = Time.Now;
            if (expirationDate > currentDate)
            {
                var time = expirationDate.Subtract(currentDate);
                // The text is set at once, so the remaining time shows before the first countdown
                // update. An expiration 90 seconds ahead shows a 90-second span right away.
                OnCountdownUpdated(time);
                _countdown.Start(expirationDate);
            }
            else
            {
                // A date already past starts no countdown and never raises Finished. The text
                // shows zero, and the timer hides only when hideIfExpired is true.
                HandleExpired();
                OnCountdownUpdated(TimeSpan.Zero);
            }
        }

        public void Dispose()
        {
            // The handlers are detached before the countdown is disposed, so a Stopped raised
            // during disposal would neither hide the timer nor raise Finished.
            _countdown.Stopped -= OnCountdownStopped;
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Dispose();
        }

        private void OnCountdownUpdated(TimeSpan time)
        {
            _timerCounter.ChangeText(TimeFormatter.ToMajorAndMinorDescriptionString(time));
        }

        private void OnCountdownStopped(TimeSpan _)
        {
            // The time passed with the stop is ignored. The optional hide happens first, then
            // Finished is raised.
            HandleExpired();
            Finished();
        }
        
        private void HandleExpired()
        {
            if (_hideIfExpired)
            {
                _timerStates.ToState("hide");
            }
        }
    }
}
