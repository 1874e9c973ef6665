/*
 * Watches for the daub alert boost to expire and raises FirstTimeBoostExpired once per activation.
 * It is a small state machine over Muted, Active and Paused. Activate subscribes to the boost
 * manager's expiry event and to the scene holder's feature open and close events; Deactivate
 * removes those subscriptions. Opening the Chef feature scene pauses the manager and closing it
 * resumes. While paused, expiries are ignored, and TryNotifyBoostExpired lets a caller catch up
 * afterwards by checking whether any daub alert boost is still active. After notifying, the
 * manager deactivates itself, so a new Activate call is needed before it can fire again.
 */
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Features.Utils;
using System;
using System.Linq;

namespace BB.Features.Ftue.BoostTooltip
{
    public class FtueBoostTooltipManager : IFtueBoostTooltipManager
    {
        private readonly IBoostsManager _boostManager;
        private readonly ISceneHolder _sceneHolder;
        /// <summary>
        /// Starts Muted, with no subscriptions. Event handlers are attached only while the state is
        /// Active or Paused.
        /// </summary>
        private FtueBoostManagerState _state;

        /// <summary>
        /// Initialised with an empty handler so the event can be invoked even when nobody has
        /// subscribed.
        /// </summary>
        public event Action FirstTimeBoostExpired = () => { };

        public FtueBoostTooltipManager(IBoostsManager boostsManager, ISceneHolder sceneHolder)
        {
            _boostManager = boostsManager;
            _sceneHolder = sceneHolder;
            _state = FtueBoostManagerState.Muted;
        }

        public void Dispose()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Only a Muted manager moves to Active, so repeated Activate calls never attach the
        /// handlers twice.
        /// </summary>
        public void Activate()
        {
            if (_state == FtueBoostManagerState.Muted)
            {
                _state = FtueBoostManagerState.Active;

                Subscribe();
            }
        }

        /// <summary>
        /// Only Active leads to Muted. A Paused manager stays Paused and keeps its subscriptions.
        /// </summary>
        public void Deactivate()
        {
            if (_state == FtueBoostManagerState.Active)
            {
                _state = FtueBoostManagerState.Muted;

                Unsubscribe();
            }
        }

        /// <summary>
        /// Pausing keeps the subscriptions. Expiry events that arrive while paused are dropped by
        /// the state checks, not queued.
        /// </summary>
        public void Pause()
        {
            if (_state == FtueBoostManagerState.Active)
            {
                _state = FtueBoostManagerState.Paused;
            }
        }

        public void Resume()
        {
            if (_state == FtueBoostManagerState.Paused)
            {
                _state = FtueBoostManagerState.Active;
            }
        }

        /// <summary>
        /// Used as a catch-up check: the tooltip controller calls it right after Resume. If no
        /// boost of type DaubAlert is active at that moment, the expiry is treated as having
        /// happened.
        /// </summary>
        public void TryNotifyBoostExpired()
        {
            if (_state != FtueBoostManagerState.Active)
            {
                return;
            }

            var daubAlert = _boostManager.GetActiveBoosts().Any(b => b.Type == BoostType.DaubAlert);

            if (!daubAlert)
            {
                NotifyAndDeactivate();
            }
        }

        private void OnBoostExpired(BoostModel boost)
        {
            if (_state != FtueBoostManagerState.Active)
            {
                return;
            }

            // Expiry of any other boost type is ignored.
            if (boost.Type == BoostType.DaubAlert)
            {
                NotifyAndDeactivate();
            }
        }

        private void OnFeatureOpened(FeatureSceneType sceneType)
        {
            if (sceneType == FeatureSceneType.Chef)
            {
                Pause();
            }
        }

        private void OnFeatureClosed(FeatureSceneType sceneType)
        {
            if (sceneType == FeatureSceneType.Chef)
            {
                Resume();
            }
        }

        /// <summary>
        /// Handlers run before Deactivate, so the event fires while the state is still Active.
        /// Deactivate then unsubscribes, which limits the notification to once per activation.
        /// </summary>
        private void NotifyAndDeactivate()
        {
            FirstTimeBoostExpired();
            Deactivate();
        }

        private void Subscribe()
        {
            _boostManager.BoostExpired += OnBoostExpired;
            _sceneHolder.FeatureOpened += OnFeatureOpened;
            _sceneHolder.FeatureClosed += OnFeatureClosed;
        }

        private void Unsubscribe()
        {
            _boostManager.BoostExpired -= OnBoostExpired;
            _sceneHolder.FeatureOpened -= OnFeatureOpened;
            _sceneHolder.FeatureClosed -= OnFeatureClosed;
        }
    }
}
