/*
 * Drives the current user's powerup icons. Once the base start finishes, it subscribes to duel bus
 * events and aggregator events. A bar-start request registers a timer callback that refreshes each
 * icon into an inactive, active or cooldown state. Clicking an icon sends a POWERUP_USED request
 * when the bar allows it. Bingo calls and input-state changes block or unblock the icons. A fog
 * request shows fog on the user's card while an input block is held. OnStop disposes the timer
 * callback and subscriptions and unsubscribes the aggregator handlers before the base stop.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.EventBus;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Communication.Requests;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.Cards.Controllers;
using BB.Features.Pvp.Duel.Modules.Powerups.Commands;
using BB.Features.Pvp.Duel.Modules.Powerups.Events;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using BB.Features.Pvp.Duel.Timer;
using BB.Ixtalor;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Core.Utils;
using XLog;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Controllers
{
    internal class PvpUserPowerupsController : PvpPowerupsControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PvpUserPowerupsController));

        private readonly PvpEventAggregator _eventAggregator;
        private readonly IPvpTimer _pvpTimer;
        private readonly IShowFogPowerupCommand _showFogPowerupCommand;
        private readonly IPvpPowerupsViewsFactory _viewsFactory;
        private readonly Parameters _parameters;
        private readonly PvpUserInputBlockingManager _userInputBlockingManager;
        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly IPvpDataContext _context;
        private readonly IPvpDuelCommunicationService _communicationService;
        /// <summary>
        /// Created in StartAsync only if the controller is still alive after the base start, and
        /// disposed in OnStop.
        /// </summary>
        private IDisposable[] _subscriptions;
        /// <summary>
        /// Null until the bar-start request arrives; OnStop uses DisposeIfNotNull for that case.
        /// </summary>
        private IDisposable _callback;

        public PvpUserPowerupsController(
            Parameters parameters,
            PvpUserInputBlockingManager userInputBlockingManager,
            IPvpDuelEventBus duelEventBus,
            IPvpPowerupsComponent powerupsComponent,
            IPvpDataContext context,
            IPvpDuelCommunicationService communicationService,
            IPvpPowerupsViewsFactory viewsFactory,
            PvpEventAggregator eventAggregator,
            IPvpTimer pvpTimer,
            IShowFogPowerupCommand showFogPowerupCommand
        ) : base(duelEventBus, powerupsComponent)
        {
            _eventAggregator = eventAggregator;
            _pvpTimer = pvpTimer;
            _showFogPowerupCommand = showFogPowerupCommand;
            _parameters = parameters;
            _userInputBlockingManager = userInputBlockingManager;
            _duelEventBus = duelEventBus;
            _context = context;
            _communicationService = communicationService;
            _viewsFactory = viewsFactory;
        }

        /// <summary>
        /// The base class creates one icon per entry in this list, taken from the user model passed
        /// in Parameters.
        /// </summary>
        protected override IReadOnlyList<PvpPowerupModel> GetPowerupModels() => _parameters.Model.Powerups;

        /// <summary>
        /// The cast relies on icons coming from CreatePowerupIconAsync, which produces user icon
        /// views; any other icon type would throw here.
        /// </summary>
        protected override void OnIconCreated(IPvpPowerupIconView iconView)
        {
            ((IPvpUserPowerupIconView)iconView).Clicked += OnIconClicked;
            base.OnIconCreated(iconView);
        }

        protected override void OnIconRemoving(IPvpPowerupIconView iconView)
        {
            ((IPvpUserPowerupIconView)iconView).Clicked -= OnIconClicked;
            base.OnIconRemoving(iconView);
        }

        /// <summary>
        /// Adapts the factory's result for user icons to the base class's icon interface.
        /// </summary>
        protected override Task<IOperationResult<IPvpPowerupIconView>> CreatePowerupIconAsync(PvpPowerupModel model) =>
            _viewsFactory.CreateUserPowerupIconViewAsync(model, StopToken).AsCovariantAsync<IPvpPowerupIconView, IPvpUserPowerupIconView>();

        /// <summary>
        /// Subscriptions are made only after the base start completes and the controller is still
        /// alive, so no handler runs before the icons exist.
        /// </summary>
        protected override async Task StartAsync()
        {
            await base.StartAsync();
            if (IsControllerDead)
                return;

            _subscriptions = new IDisposable[]
            {
                _duelEventBus.SubscribeCallback<PvpStartPowerupBarRequestedEvent>(OnStartPowerupBarRequested),
                _duelEventBus.SubscribeCallback<PvpUserFogPowerupRequestedEvent>(OnShowUserFogPowerupRequested),
                _duelEventBus.SubscribeCallback<PvpLateBingoDto>(OnLateBingoCalled),
                _duelEventBus.SubscribeCallback<PvpUserInputStateChangedEvent>(OnUserInputStateChanged)
            };

            _eventAggregator.Duel.GoodBingoCalled.Subscribe(OnBingoCalledAsync);
            _eventAggregator.Duel.UserBlocked.Subscribe(OnUserBlockedAsync);
        }

        /// <summary>
        /// Each request replaces the stored handle with a new timer registration.
        /// </summary>
        private void OnStartPowerupBarRequested(PvpStartPowerupBarRequestedEvent e)
        {
            _callback = _pvpTimer.AddCallback(OnPowerupBarUpdated);
        }

        protected override void OnStop()
        {
            _callback.DisposeIfNotNull();
            _subscriptions.DisposeAll();
            _eventAggregator.Duel.GoodBingoCalled.Unsubscribe(OnBingoCalledAsync);
            _eventAggregator.Duel.UserBlocked.Unsubscribe(OnUserBlockedAsync);
            base.OnStop();
        }

        /// <summary>
        /// A click only sends the request to the server: the index must map to a powerup, and the
        /// bar must be both ready for it and able to use it. No model or icon state changes here.
        /// </summary>
        private void OnIconClicked(int index)
        {
            if (_parameters.Model.TryGetPowerup(index, out PvpPowerupModel model) &&
                _parameters.Model.Bar.ReadyToUsePowerup(model) &&
                _parameters.Model.Bar.CanUsePowerup(model))
            {
                _communicationService.Send("POWERUP_USED", new PvpPowerupUseRequest
                {
                    type = model.StringType,
                    roundId = _context.Event.CurrentDuel.Id,
                    userId = _context.Event.User.UserId
                });
                Log.Info($"POWERUP_USED request sent ({model.Type})");
            }
        }

        /// <summary>
        /// Blocking calls the component directly, while unblocking goes through the base class's
        /// UnblockPowerups.
        /// </summary>
        private void OnUserInputStateChanged(PvpUserInputStateChangedEvent e)
        {
            if (e.IsBlocked)
                PowerupsComponent.BlockEvents();
            else
                UnblockPowerups();
        }

        /// <summary>
        /// The overlay is shown for every blocking type; the type is ignored.
        /// </summary>
        private Task OnUserBlockedAsync(UserBlockingType _)
        {
            PowerupsComponent.ShowBlockingOverlay();
            return Task.CompletedTask;
        }
        
        private Task OnBingoCalledAsync()
        {
            BlockPowerups();
            return Task.CompletedTask;
        }

        private void OnLateBingoCalled(PvpLateBingoDto _)
        {
            BlockPowerups();
        }

        /// <summary>
        /// Runs on every timer tick; both arguments are ignored and it returns true each time.
        /// Readiness comes from the bar per powerup, but IsReadyToUse and the cooldown belong to
        /// the whole user model. So when the bar is ready for several powerups, they all share one
        /// cooldown display, showing the model's remaining time out of PowerupCooldownDuration.
        /// </summary>
        private bool OnPowerupBarUpdated(int _, int __)
        {
            PvpUserPowerupModel powerupsModel = _parameters.Model;
            foreach (PvpPowerupModel model in powerupsModel.Powerups)
            {
                if (powerupsModel.TryGetIndex(model.Type, out int index))
                {
                    IPvpPowerupIconView powerupIcon = PowerupsComponent.GetPowerupIcon(index);
                    if (!powerupsModel.Bar.ReadyToUsePowerup(model))
                    {
                        powerupIcon.MakeInactive();
                    }
                    else if (powerupsModel.IsReadyToUse)
                    {
                        // Started without awaiting, and it is restarted on each tick while the
                        // powerup stays ready; exceptions are routed through AvoidUnobserved.
                        MakeActiveAsync(model, powerupIcon).AvoidUnobserved();
                    }
                    else
                    {
                        powerupIcon.SetCooldown(powerupsModel.GetCooldownLeft(), powerupsModel.PowerupCooldownDuration);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The activated event is raised only if the controller is still alive once the activation
        /// animation ends.
        /// </summary>
        private async Task MakeActiveAsync(PvpPowerupModel model, IPvpPowerupIconView powerupIcon)
        {
            await powerupIcon.MakeActiveAsync();
            if (IsControllerAlive)
                _duelEventBus.Raise(new PvpUserPowerupActivatedEvent(model));
        }

        /// <summary>
        /// The input block is held until both the fog display and the UserBlocked raise finish; the
        /// fog display stops early when StopToken is cancelled.
        /// </summary>
        private async void OnShowUserFogPowerupRequested(PvpUserFogPowerupRequestedEvent @event)
        {
            using (_userInputBlockingManager.RequestBlock())
            {
                await Task.WhenAll(
                    _showFogPowerupCommand.ExecuteAsync(@event.Duration, StopToken),
                    _eventAggregator.Duel.UserBlocked.RaiseAsync(UserBlockingType.FogPowerup));
            }
        }

        /// <summary>
        /// Carries the user's powerup model from the module controller, which builds it from the
        /// provider's User model.
        /// </summary>
        internal class Parameters
        {
            public Parameters(PvpUserPowerupModel model)
            {
                Model = model;
            }

            public PvpUserPowerupModel Model { get; }
        }
    }
}
