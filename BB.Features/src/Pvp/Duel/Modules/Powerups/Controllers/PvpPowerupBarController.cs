/*
 * Fills the powerup bar model as duel time passes and mirrors that value to the bar component. At
 * start, one timer callback begins adding time-based progress to the model, and handlers are
 * subscribed for the start and show bar events. The start event adds a second timer callback that
 * copies the model value to the component on each tick, and it forwards round value updates. The
 * show event animates the component to the current value. OnStop releases the subscriptions, the
 * round handler and all timer callbacks together.
 */
using BB.EventBus;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.Powerups.Events;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using BB.Features.Pvp.Duel.Timer;
using BB.MonosyneExt;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Controllers
{
    internal class PvpPowerupBarController : ControllerBase
    {
        private readonly PvpPowerupBarModel _model;

        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly IPvpPowerupBarComponent _powerupBarComponent;
        private readonly IPvpTimer _pvpTimer;

        private IDisposable[] _subscriptions;
        /// <summary>
        /// Holds the fill callback added at start and the display callback added on bar start, so
        /// one DisposeAll releases both.
        /// </summary>
        private readonly List<IDisposable> _callbacks = new List<IDisposable>();

        
        public PvpPowerupBarController(
            Parameters parameters,
            IPvpDuelEventBus duelEventBus,
            IPvpPowerupBarComponent powerupBarComponent,
            IPvpTimer pvpTimer)
        {
            _duelEventBus = duelEventBus;
            _powerupBarComponent = powerupBarComponent;
            _pvpTimer = pvpTimer;
            _model = parameters.PowerupBar;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _powerupBarComponent.Setup(_model.MaxValue, _model.MaxValue);

            // The model starts filling as soon as the controller starts, before the component
            // shows any progress.
            _callbacks.Add(_pvpTimer.AddCallback(UpdatePowerupBarModel));
            _subscriptions = new IDisposable[]
            {
                _duelEventBus.SubscribeCallback<PvpStartPowerupBarRequestedEvent>(OnStartPowerupBarRequested),
                _duelEventBus.SubscribeAsyncCallback<PvpShowPowerupBarRequestedEvent>(OnShowPowerupBarRequestedAsync),
            };
        }

        protected override void OnStop()
        {
            _subscriptions.DisposeAll();
            // Removing a handler that was never added is a no-op in C#, so this line also runs
            // correctly when the bar start event never came.
            _model.RoundValueUpdated -= OnRoundValueUpdated;
            _callbacks.DisposeAll();
        }

        protected override void OnDispose()
        {
            
        }

        private Task OnShowPowerupBarRequestedAsync(PvpShowPowerupBarRequestedEvent e)
        {
            // A delegate is passed so that the component reads the value when the animation needs
            // it, not a snapshot taken now.
            return _powerupBarComponent.AnimateToCurrentValueAsync(() => _model.CurrentValue);
        }

        private void OnStartPowerupBarRequested(PvpStartPowerupBarRequestedEvent e)
        {
            _callbacks.Add(_pvpTimer.AddCallback(UpdatePowerupBarComponent));
            _model.RoundValueUpdated += OnRoundValueUpdated;

            // The value that built up before bar start is pushed at once, so the component does
            // not wait for the first tick.
            _powerupBarComponent.SetCurrentValue(_model.CurrentValue);
        }
        
        private void OnRoundValueUpdated(int roundValue, float value)
        {
            _powerupBarComponent.UpdateValue(roundValue, value);
        }
        
        private bool UpdatePowerupBarModel(int timeFromStartMs, int deltaTimeMs)
        {
            var delta = CalculateDelta(deltaTimeMs);
            _model.AddValue(delta);

            return true;
        }

        private bool UpdatePowerupBarComponent(int timeFromStartMs, int deltaTimeMs)
        {
            _powerupBarComponent.SetCurrentValue(_model.CurrentValue);
            return true;
        }

        private float CalculateDelta(int deltaTimeMs)
        {
            // The float cast avoids integer division. For example, a 16 ms tick with
            // TimeToFillOnePartMs of 2000 adds 0.008 of a part, and 125 such ticks fill one part.
            return (float)deltaTimeMs / _model.TimeToFillOnePartMs;
        }

        internal class Parameters
        {
            public readonly PvpPowerupBarModel PowerupBar;

            public Parameters(PvpPowerupBarModel powerupBar)
            {
                PowerupBar = powerupBar;
            }
        }
    }
}
