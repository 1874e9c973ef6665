/*
 * Shows the opponent's powerup icons during a duel and keeps their state in step with the
 * opponent's powerup model. The base class creates the icons from the opponent model's powerup
 * list. After that, this class subscribes to aggregator events for opponent bingo and for block
 * and unblock requests, and to duel bus events for fog and for bar start. Per-tick icon refresh
 * begins only when the bar start event registers a timer callback. A fog request blocks the
 * opponent icons for the length of the fog command. OnStop undoes the subscriptions and the timer
 * callback before the base class removes the icons.
 */
using BB.EventBus;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.Powerups.Commands;
using BB.Features.Pvp.Duel.Modules.Powerups.Events;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using BB.Features.Pvp.Duel.Timer;
using BB.MonosyneExt;
using Core;
using Core.Utils;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Controllers
{
    internal class PvpOpponentPowerupsController : PvpPowerupsControllerBase
    {
        private readonly Parameters _parameters;
        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly IPvpPowerupsViewsFactory _viewsFactory;
        private readonly PvpEventAggregator _eventAggregator;
        private readonly IPvpTimer _pvpTimer;
        private readonly IShowFogPowerupCommand _showFogPowerupCommand;

        /// <summary>
        /// Timer callback handle that is set only when the bar start event arrives, so it can still
        /// be null at stop; that is why it is released with DisposeIfNotNull.
        /// </summary>
        private IDisposable _callback;
        /// <summary>
        /// Assigned only at the end of StartAsync, after the base start has succeeded.
        /// </summary>
        private IDisposable[] _subscriptions;

        public PvpOpponentPowerupsController(
            Parameters parameters,
            IPvpDuelEventBus duelEventBus,
            IPvpPowerupsComponent powerupsComponent,
            IPvpPowerupsViewsFactory viewsFactory,
            PvpEventAggregator eventAggregator,
            IPvpTimer pvpTimer,
            IShowFogPowerupCommand showFogPowerupCommand) : base(duelEventBus, powerupsComponent)
        {
            _parameters = parameters;
            _duelEventBus = duelEventBus;
            _viewsFactory = viewsFactory;
            _eventAggregator = eventAggregator;
            _pvpTimer = pvpTimer;
            _showFogPowerupCommand = showFogPowerupCommand;
        }

        protected override void OnStop()
        {
            // Bus subscriptions are released first, so that no fog or bar start handler can begin
            // while teardown is under way.
            _subscriptions.DisposeAll();

            _eventAggregator.Duel.OpponentBingoCalled.Unsubscribe(OnBingoCalledAsync);
            _eventAggregator.Duel.BlockOpponentRequested.Unsubscribe(OnBlockOpponentRequested);
            _eventAggregator.Duel.UnblockOpponentRequested.Unsubscribe(OnUnblockOpponentRequested);

            _callback.DisposeIfNotNull();
            
            // The tick callback is already disposed at this point, so it cannot reach icons that
            // base.OnStop is about to remove and dispose.
            base.OnStop();
        }

        protected override Task<IOperationResult<IPvpPowerupIconView>> CreatePowerupIconAsync(PvpPowerupModel model)
        {
            // StopToken lets icon creation be cancelled if the controller stops while views are
            // still loading.
            return _viewsFactory.CreateOpponentPowerupIconViewAsync(model, StopToken);
        }

        protected override IReadOnlyList<PvpPowerupModel> GetPowerupModels()
        {
            return _parameters.Model.Powerups;
        }

        protected override async Task StartAsync()
        {
            await base.StartAsync();

            // The base start may have returned early, on a placeholder shortage or a cancelled
            // creation, or the controller may have stopped during the await; in these cases
            // nothing is subscribed.
            if (IsControllerDead)
            {
                return;
            }
            
            _eventAggregator.Duel.OpponentBingoCalled.Subscribe(OnBingoCalledAsync);
            _eventAggregator.Duel.BlockOpponentRequested.Subscribe(OnBlockOpponentRequested);
            _eventAggregator.Duel.UnblockOpponentRequested.Subscribe(OnUnblockOpponentRequested);

            _subscriptions = new IDisposable[]
            {
                _duelEventBus.SubscribeCallback<PvpOpponentFogPowerupRequestedEvent>(
                    OnShowOpponentFogPowerupRequested), 
                _duelEventBus.SubscribeCallback<PvpStartPowerupBarRequestedEvent>(OnStartPowerupBarRequested)
            };
        }

        private void OnStartPowerupBarRequested(PvpStartPowerupBarRequestedEvent e)
        {
            // Icon updates are tied to the bar start rather than to the controller start, so icons
            // stay in their initial state until the bar runs.
            _callback = _pvpTimer.AddCallback(OnPowerupBarUpdated);
        }

        /// <summary>
        /// When the opponent calls bingo, their icons are blocked; the work is synchronous, so a
        /// completed task is returned.
        /// </summary>
        private Task OnBingoCalledAsync()
        {
            BlockPowerups();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs on each timer tick for every powerup in the model and skips any type that has no
        /// index. Icons for powerups the bar cannot yet afford become inactive. The rest share the
        /// model-wide state: all of them are active when IsReadyToUse is true, and otherwise all of
        /// them show the same remaining cooldown out of PowerupCooldownDuration.
        /// </summary>
        private bool OnPowerupBarUpdated(int timeFromStartMs, int deltaTimeMs)
        {
            var model = _parameters.Model;
            foreach (var powerup in model.Powerups)
            {
                if (!model.TryGetIndex(powerup.Type, out var index))
                {
                    continue;
                }
                
                var view = PowerupsComponent.GetPowerupIcon(index);
                if (!model.Bar.ReadyToUsePowerup(powerup))
                {
                    view.MakeInactive();
                    continue;
                }

                if (model.IsReadyToUse)
                {
                    // The activation animation runs without being awaited, so the tick does not
                    // wait for it.
                    view.MakeActiveAsync().AvoidUnobserved();
                }
                else
                {
                    var cooldownLeft = model.GetCooldownLeft();
                    view.SetCooldown(cooldownLeft, model.PowerupCooldownDuration);    
                }
            }

            return true;
        }

        /// <summary>
        /// The using block makes sure the unblock request is raised when the block ends, whether
        /// the fog command completes or throws.
        /// </summary>
        private async void OnShowOpponentFogPowerupRequested(PvpOpponentFogPowerupRequestedEvent @event)
        {
            using (BlockOpponent())
            {
                await _showFogPowerupCommand.ExecuteAsync(@event.Duration, StopToken);

                // The controller may have stopped while the command was awaited, so the applied
                // event is raised only while it is still alive.
                if (IsControllerAlive)
                {
                    _duelEventBus.Raise(new PvpUserPowerupAppliedEvent(PvpPowerupType.FogOfWar));
                }
            }
        }

        private void OnBlockOpponentRequested()
        {
            BlockPowerups();
        }

        private void OnUnblockOpponentRequested()
        {
            UnblockPowerups();
        }

        /// <summary>
        /// The block request goes through the aggregator, so this controller's own
        /// OnBlockOpponentRequested handler blocks the icons. Disposing the returned object raises
        /// the matching unblock request.
        /// </summary>
        private IDisposable BlockOpponent()
        {
            _eventAggregator.Duel.BlockOpponentRequested.Raise();
            return new Disposable(() => _eventAggregator.Duel.UnblockOpponentRequested.Raise());
        }

        internal class Parameters
        {
            public Parameters(PvpOpponentPowerupModel model)
            {
                Model = model;
            }

            public PvpOpponentPowerupModel Model { get; }
        }
    }
}
