/*
 * Runs the power-up badge for one bingo round. On start it loads a badge view, choosing the
 * variant from the zero-cooldown and auto-release settings, then builds a charger bound to that
 * view and seeds it with the current power-up counts. Valid daubs charge the charger. A button
 * click, any charger state change or an auto-release switcher toggle can fire the power-up, which
 * runs a child controller from the first factory able to build one. Freeze events recolour the
 * button, and the round summary completes the controller. OnStop undoes everything OnStart wired,
 * and skips it all when no view was created.
 */
using BB.Features.ErrorHandling.ErrorReporter;
namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Bingo.Common.Exception;
    using Core;
    using Room.Common.Events;
    using Room.Common.Layout;
    using Room.Modules.Features.FreezeDetector;

    using Bingo.RoomBasis.PowerUps.Common.Factories;

    using BingoCards.Card;
    using BingoCards.Common;
    using BingoCards.Card.Cell;

    using Common;
    using Common.Models;
    using Bingo.Common.Session;
    using PowerUps.Common;
    using BB.Features.Store.Commands;
    using BB.Features.Store.Impression;
    using Common.Communication.Analytics;
    using IPowerUpsAnalytics = Common.Communication.Analytics.IPowerUpsAnalytics;

    using RoundBadge.Views;

    using BB.Features.Store.Models;
    using XLog;
    using MonosyneExt.Utils;
    using BB.Features.IndicationConfig;
    using BB.Features.ErrorHandling;
    using BB.Features.BingoGame;
    using BB.Features.PowerUps.Models;

    using BB.Utils;
    using Monosyne.Utils;
    using BB.Features.User.Inventory;
    using BB.Controllers;

    /// <summary>
    /// Power-up controller by game rounds
    /// </summary>
    internal class PowerUpRoundController : ControllerWithResultBase<Monosyne.Unit>
    {
        // ------------------ DEPENDENCIES ------------------
        private readonly IPowerUpsInfoProvider _powerUpsInfoProvider;
        private readonly IBingoRoomLayoutView _layout;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoSession _bingoSession;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly IBingoPowerUpsViewsFactory _bingoPowerUpsViewsFactory;
        private readonly IPowerUpsAnalytics _powerUpsAnalytics;
        /// <summary>
        /// Tried in array order by FindControllerAsync; the first factory whose result completes
        /// supplies the power-up controller.
        /// </summary>
        private readonly IPowerUpControllerFactory[] _powerUpControllersFactories;
        private readonly IRoundFreezeDetector _freezeDetector;
        private readonly IIndicationConfigProvider _indicationConfigProvider;
        private readonly IErrorHandler _errorHandler;
        private readonly IUserInfoEventDispatcher _userInfoDispatcher;

        /// <summary>
        /// Builds the charger from the charger config, the badge view it drives and the
        /// controller's StopToken; called once in OnStart, only after the view exists.
        /// </summary>
        private readonly Func<Common.Models.BingoPowerupChargerDataModel, Views.IPowerUpBadgeView, CancellationToken, IPowerUpCharger> _powerUpChargerFactory;

        private readonly PowerUpRoundParameters _parameters;
        /// <summary>
        /// ReleasePowerUpAsync needs at least one card here that is active and not frozen before a
        /// Ready power-up can fire.
        /// </summary>
        private readonly System.Collections.Generic.IReadOnlyCollection<BingoCards.Card.IBingoCard> _cards;
        /// <summary>
        /// Cancelled in OnRoundStateChanged once both the user and the round are finished.
        /// </summary>
        private readonly CancellationTokenSource _roundOverTokenSource;
        // --------------------------------------------------

        // ----------------- STATE VARIABLES ----------------
        private Views.IPowerUpBadgeView _powerUpView;
        /// <summary>
        /// Allows the auto-release tooltip at most once per controller; cleared only when a delayed
        /// show is called off because the switcher was turned on.
        /// </summary>
        private bool _isTooltipShown = false;
        /// <summary>
        /// Counts switcher toggles over this controller's lifetime and is sent with each analytics
        /// event; the third toggle sends 3.
        /// </summary>
        private int _switcherChangedCount = 0;
        // --------------------------------------------------

        protected IPowerUpCharger PowerUpCharger;
        

        public PowerUpRoundController(
            PowerUpRoundParameters parameters,
            IPowerUpsInfoProvider powerUpsInfoProvider,
            IBingoPowerUpsViewsFactory bingoPowerUpsViewsFactory,
            IPowerUpsAnalytics powerUpsAnalytics,
            IBingoRoomLayoutView layout,
            BingoEventAggregator eventAggregator,
            IBingoSession bingoSession,
            IOpenStoreCommand openStoreCommand,
            IPowerUpControllerFactory[] powerUpControllersFactories,
            IRoundFreezeDetector freezeDetector,
            IIndicationConfigProvider indicationConfigProvider,
            IErrorHandler errorHandler,
            IUserInfoEventDispatcher userInfoDispatcher,
            Func<Common.Models.BingoPowerupChargerDataModel, Views.IPowerUpBadgeView, CancellationToken, IPowerUpCharger> powerUpChargerFactory)
        {
            _parameters = parameters;
            _powerUpsInfoProvider = powerUpsInfoProvider;
            _bingoPowerUpsViewsFactory = bingoPowerUpsViewsFactory;
            _powerUpsAnalytics = powerUpsAnalytics;

            _layout = layout;
            _eventAggregator = eventAggregator;
            _bingoSession = bingoSession;
            _openStoreCommand = openStoreCommand;
            _powerUpControllersFactories = powerUpControllersFactories;
            _freezeDetector = freezeDetector;
            _indicationConfigProvider = indicationConfigProvider;
            _errorHandler = errorHandler;
            _userInfoDispatcher = userInfoDispatcher;
            _powerUpChargerFactory = powerUpChargerFactory;

            _cards = parameters.Cards;
            _roundOverTokenSource = new CancellationTokenSource();
        }

        public override bool HasFastInitialization => true;

        private static readonly XLog.Logger Log = LogManager.Default.GetLogger("PowerUpRoundController", BB.Logging.LogCategory.Bingo, null);

        private bool IsPowerUpViewCreated => _powerUpView != null;
        /// <summary>
        /// True only when the feature flag is on and the configured cooldown is exactly 0; with the
        /// flag on and CooldownSeconds 5, a non-zero-cooldown view is chosen.
        /// </summary>
        private bool IsZeroCooldownActive => 
            _powerUpsInfoProvider.InfoModel.PowerUpsZeroCooldownModel.IsEnabled && _parameters.PowerUpsChargerConfig.CooldownSeconds == 0;
        private bool IsAutoReleaseActive => _powerUpsInfoProvider.InfoModel.PowerUpsAutoReleaseModel.IsEnabled;
        /// <summary>
        /// Needs the feature enabled, the switcher both on and enabled, and a Ready charger; reads
        /// _powerUpView and PowerUpCharger, so it is only valid after OnStart has assigned both.
        /// </summary>
        private bool CanAutoReleasePowerUp => 
            IsAutoReleaseActive && 
            _powerUpView.AutoReleaseComponent.IsSwitcherTurnedOn && 
            _powerUpView.AutoReleaseComponent.IsSwitcherEnabled && PowerUpCharger.State == PowerUpState.Ready;

        protected override void OnInitialize()
        {
            // Registers the "power_up" slot with NullPowerUpBadgeView as its stub type; OnDispose
            // deregisters it.
            _layout.RegisterView<Views.IPowerUpBadgeView, Views.Stubs.NullPowerUpBadgeView>("power_up");
        }

        protected override async void OnStart()
        {
            // The view has to exist first because the charger factory receives it.
            await CreatePowerUpViewAsync();

            // If the load was cancelled or the controller stopped meanwhile, a room error is
            // raised and the controller completes before any subscription, charger or handler is
            // set up.
            if (IsControllerDead || !IsPowerUpViewCreated)
            {
                _eventAggregator.Room.RoomError.Raise(new BingoGameException(15001, "Can't load powerUp badge view!"));
                Complete(Monosyne.Unit.Nothing);
                return;
            }

            PowerUpCharger = _powerUpChargerFactory(_parameters.PowerUpsChargerConfig, _powerUpView, StopToken);

            // Seeds the charger from the start parameters before subscribing to later updates.
            OnPowerupsUpdated(_parameters.PowerUpsData);

            _eventAggregator.Service.PowerupsUpdated.Subscribe(OnPowerupsUpdated);
            _eventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
            // Unlike the other events, daubs use the replaying subscription.
            _eventAggregator.Room.ValidDaub.SubscribeWithReplay(OnValidDaub);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);

            _powerUpView.PowerUpComponent.PowerUpClicked += PowerUpButtonClicked;
            _powerUpView.AutoReleaseComponent.SwitcherStateChanged += OnSwitcherStateChanged;

            PowerUpCharger.StateChanged += OnChargerStateChanged;

            _freezeDetector.FreezeOccured += OnFreezeOccured;
            _freezeDetector.FreezeReleased += OnFreezeReleased;

            // Runs last, after every handler is wired: shows the switcher, then possibly the
            // tooltip.
            await ShowSwitcherWithTooltipAsync();
        }

        protected override void OnStop()
        {
            // With no view, OnStart returned before subscribing or creating the charger, so there
            // is nothing to undo.
            if (!IsPowerUpViewCreated)
            {
                return;
            }

            _eventAggregator.Service.PowerupsUpdated.Unsubscribe(OnPowerupsUpdated);
            _eventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            _eventAggregator.Room.ValidDaub.Unsubscribe(OnValidDaub);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);

            _powerUpView.PowerUpComponent.PowerUpClicked -= PowerUpButtonClicked;
            _powerUpView.AutoReleaseComponent.SwitcherStateChanged -= OnSwitcherStateChanged;

            PowerUpCharger.StateChanged -= OnChargerStateChanged;

            _freezeDetector.FreezeOccured -= OnFreezeOccured;
            _freezeDetector.FreezeReleased -= OnFreezeReleased;

            // The view leaves the layout before it is disposed; the charger is disposed after its
            // StateChanged handler is detached.
            _layout.RemoveView(_powerUpView);
            _powerUpView.Dispose();
            PowerUpCharger.Dispose();
        }

        protected override void OnDispose()
        {
            _layout.DeregisterView<Views.IPowerUpBadgeView>();
        }

        private async void PowerUpButtonClicked()
        {
            // While auto-release is armed and the charger is Ready, a click does nothing; the
            // charger-state and switcher handlers do the firing.
            if (CanAutoReleasePowerUp)
            {
                return;
            }

            await ReleasePowerUpAsync();
        }

        private async void OnSwitcherStateChanged()
        {
            _switcherChangedCount++;
            _powerUpsAnalytics.SendAutoReleaseSwitcherChanged(_powerUpView.AutoReleaseComponent.IsSwitcherTurnedOn, _switcherChangedCount);
            // Highlights only in idle, charging or cooling states, then runs the tooltip check and
            // a possible release side by side.
            HighlightPowerUp();
            await Task.WhenAll(ShowTooltipAsync(), ReleasePowerUpInternalAsync());
        }

        private async void OnChargerStateChanged(PowerUpState _, PowerUpState __)
        {
            // Every state transition re-checks auto-release; the old and new states are not used.
            await ReleasePowerUpInternalAsync();
        }

        private Task ReleasePowerUpInternalAsync()
        {
            // A Ready wild-daub-one-number power-up is never auto-released: the switcher is
            // disabled and nothing fires. ReleasePowerUpAsync re-enables it after a power-up
            // fires.
            if (PowerUpCharger.State == PowerUpState.Ready && 
                PowerUpCharger.CurrentPowerUp == PowerUpType.wildDaubOneNumber)
            {
                _powerUpView.AutoReleaseComponent.DisableSwitcher();
                return Task.CompletedTask;
            }

            if (!CanAutoReleasePowerUp)
            {
                return Task.CompletedTask;
            }

            return ReleasePowerUpAsync();
        }

        private async Task ReleasePowerUpAsync()
        {
            // A card counts only if IsActive and not IsFrozen. With one inactive card and one
            // active but frozen card this is false, so a Ready power-up does not fire.
            var anyCardsIsActivated = _cards.Any(c => c.IsActive && !c.IsFrozen);

            Log.Info($"PowerUp requested. State: {PowerUpCharger.State}, IsActive: {PowerUpCharger.IsPowerUpAvailable}, PowerUp: {PowerUpCharger.CurrentPowerUp}, CardsActiveted: {anyCardsIsActivated}.");

            // Both a detected freeze and the DisablePowerup setting are needed to block. A blocked
            // request reports the charger state and card flag and returns before firing or opening
            // the store.
            if (_freezeDetector.FreezeDetected && _indicationConfigProvider.Config.DisablePowerup)
            {
                Log.Info("PowerUp ignored because freeze Detected.");
                _errorHandler.Handle(new BB.Features.ErrorHandling.ErrorReporter.ReportableError(192, $"State: {PowerUpCharger.State}, IsActive: {PowerUpCharger.IsPowerUpAvailable}, PowerUp: {PowerUpCharger.CurrentPowerUp}, CardsActiveted: {anyCardsIsActivated}", null));
                return;
            }

            // Fires only when Ready with an active card. After the fired controller finishes, the
            // switcher is re-enabled.
            if (PowerUpCharger.State == PowerUpState.Ready & anyCardsIsActivated)
            {
                await FirePowerUpAsync(PowerUpCharger.CurrentPowerUp);
                _powerUpView.AutoReleaseComponent.EnableSwitcher();
                return;
            }

            // ClickToBuy opens the store on the power-ups tab, with the game as source and the
            // session city id; any other state does nothing.
            if (PowerUpCharger.State == PowerUpState.ClickToBuy)
            {
                await _openStoreCommand.ExecuteAsync(this, StoreTab.PowerUps, StoreOpeningContext.Create(StoreSourceType.BingoGame, _bingoSession.City.Id.ToString()));
                return;
            }
        }

        /// <summary>
        /// Picks one of four factory calls: zero cooldown with auto-release, zero cooldown alone,
        /// auto-release alone, or regular. For example, zero cooldown off and auto-release on calls
        /// CreateAutoReleaseBadgeViewAsync.
        /// </summary>
        protected virtual async Task CreatePowerUpViewAsync()
        {
            OperationResult<IPowerUpBadgeView> operation;
            if (IsZeroCooldownActive)
            {
                if (IsAutoReleaseActive)
                {
                    operation = await _bingoPowerUpsViewsFactory.CreateZeroCooldownWithAutoReleaseBadgeViewAsync(StopToken);
                }
                else
                {
                    operation = await _bingoPowerUpsViewsFactory.CreateZeroCooldownBadgeViewAsync(StopToken);
                }
            }
            else
            {
                if (IsAutoReleaseActive)
                {
                    operation = await _bingoPowerUpsViewsFactory.CreateAutoReleaseBadgeViewAsync(StopToken);
                }
                else
                {
                    operation = await _bingoPowerUpsViewsFactory.CreateRegularBadgeViewAsync(StopToken);
                }
            }

            // On cancel or a dead controller, any produced view is disposed and _powerUpView stays
            // null, which OnStart treats as a load failure.
            if (operation.IsCancelled || IsControllerDead)
            {
                ((IOperationResult<IPowerUpBadgeView>)operation).DisposeIfCompleted();
                return;
            }

            _powerUpView = operation.Result;
            // Draw order is set before the view is placed in the layout.
            _powerUpView.Content.DrawOrder = 1;
            _layout.SetView(_powerUpView);
        }

        protected virtual void OnPowerupsUpdated(BingoPowerupsDataModel model)
        {
            // Receives the initial data at start and each later PowerupsUpdated payload.
            PowerUpCharger.SetPowerUps(model.PowerUpsInts);
        }

        /// <summary>
        /// Called from OnRoundStateChanged when the round is over for this user.
        /// </summary>
        protected virtual void Disable()
        {
            PowerUpCharger.Reset();
        }

        private void OnRoundSummaryStarted()
        {
            Complete(Monosyne.Unit.Nothing);
        }

        private void OnRoundStateChanged(BingoRoundState state)
        {
            // Both are required: the user's round state and the round itself must be Finished.
            if (_bingoSession.Round.UserState == BingoUserState.Finished && state == BingoRoundState.Finished)
            {
                _roundOverTokenSource.Cancel();
                Disable();
            }
        }

        private async void OnValidDaub(BingoCards.Card.Cell.ICardCell cell)
        {
            // Daubs made by the free space or the wild daub power-up don't charge, so a power-up's
            // own daubs never refill it. A daub with no initiator does charge.
            if (!IsCellDaubedByPowerUp(cell.PressInitiator))
            {
                await PowerUpCharger.ChargeAsync();
            }
        }

        private async Task FirePowerUpAsync(PowerUpType type)
        {
            // The charger goes in progress before the lookup. If the lookup does not complete,
            // nothing is raised and no item is taken.
            PowerUpCharger.SetInProgress();

            var itemController = await FindControllerAsync(type);
            // A completed lookup raises the fired event, takes one item of this type from
            // inventory, and runs the controller as a child until its Result arrives. It then
            // removes the controller and raises the stopped event with the result's type.
            if (itemController.IsCompleted)
            {
                Log.Info($"PowerUp[{type}] Fired");
                _eventAggregator.Room.OnPowerUpFired.Raise(type);
                _userInfoDispatcher.PowerUps.Take(type);
                var controller = itemController.Result;

                AddController(controller);

                var result = await controller.Result;

                RemoveController(controller);
                _eventAggregator.Room.OnPowerUpStoped.Raise(result.PowerUpType);
                Log.Info($"PowerUp[{type}] Stopped");
            }
        }

        private async Task<IOperationResult<PowerUpControllerBase>> FindControllerAsync(PowerUpType type)
        {
            // Unlike CanAutoReleasePowerUp, this flag checks only the switcher being on and
            // enabled, not the feature flag or the charger state.
            var autoReleaseActive = _powerUpView.AutoReleaseComponent.IsSwitcherTurnedOn && _powerUpView.AutoReleaseComponent.IsSwitcherEnabled;

            var parameters = new PowerUpControllerParameters(type, PowerUpCharger, _parameters.Cards, autoReleaseActive);

            // A factory result that is not completed moves on to the next factory. If the
            // controller has died, it stops with an empty result, which FirePowerUpAsync treats as
            // not completed.
            foreach (var factory in _powerUpControllersFactories)
            {
                var result = await factory.CreateAsync(parameters, Canvas, ViewContext, StopToken);

                if (result.IsCompleted)
                {
                    return result;
                }

                if (IsControllerDead)
                {
                    return new OperationResult<PowerUpControllerBase>();
                }
            }

            // Reached only if no factory completes; the exception propagates through
            // FirePowerUpAsync and ReleasePowerUpAsync.
            throw new BingoGameException($"Can't create controller for powerup: {type} !");
        }

        private void OnFreezeReleased()
        {
            Log.Info($"Restore color for PowerUpView");
            // Restoring is unconditional, while desaturation in OnFreezeOccured happens only when
            // DisablePowerup is set.
            _powerUpView.PowerUpComponent.ToNormalColor();
        }

        private void OnFreezeOccured()
        {
            if (_indicationConfigProvider.Config.DisablePowerup)
            {
                Log.Info($"Desaturate PowerUpView");
                _powerUpView.PowerUpComponent.ToDesaturatedColor();
            }
        }

        private static bool IsCellDaubedByPowerUp(CellPressInitiator? pressInitiator)
        {
            // A null initiator yields false, so the daub charges.
            return pressInitiator != null &&
                   pressInitiator.In(CellPressInitiator.FreeSpace, CellPressInitiator.WildDaubPowerUp);
        }

        private async Task ShowSwitcherWithTooltipAsync()
        {
            await _powerUpView.AutoReleaseComponent.ShowSwitcherAsync(StopToken);
            // After the switcher animation, a stopped controller skips the tooltip.
            if (IsControllerDead)
            {
                return;
            }
            await ShowTooltipAsync();
        }

        private async Task ShowTooltipAsync()
        {
            // Gates in order: feature and tooltip both enabled; not yet shown here and the session
            // count below TooltipSessionLimit; not an interactive switcher already on. With a
            // limit of 3 and 3 already shown, it returns.
            var isTooltipCriteriaCorrect = IsAutoReleaseActive && _powerUpsInfoProvider.InfoModel.PowerUpsAutoReleaseModel.IsTooltipEnabled;
            if (!isTooltipCriteriaCorrect)
            {
                return;
            }

            var isTooltipLimitReached = _powerUpsInfoProvider.TooltipIndicationModel.TooltipShowedAmount >= _powerUpsInfoProvider.InfoModel.PowerUpsAutoReleaseModel.TooltipSessionLimit;
            var isTooltipBlocked = _isTooltipShown || isTooltipLimitReached;

            if (isTooltipBlocked)
            {
                return;
            }

            var isTooltipNotNeeded = _powerUpsInfoProvider.InfoModel.PowerUpsAutoReleaseModel.IsSwitcherInteractive && _powerUpView.AutoReleaseComponent.IsSwitcherTurnedOn;

            if (isTooltipNotNeeded)
            {
                return;
            }

            // Set before the delay, so a call from OnSwitcherStateChanged during the wait returns
            // early.
            _isTooltipShown = true;

            await TooltipDelayAsync();
            if (IsControllerDead)
            {
                return;
            }
            // Re-checks after the delay. If the user turned the switcher on meanwhile, the show is
            // dropped and the flag cleared so a later toggle can show it.
            if (_powerUpsInfoProvider.InfoModel.PowerUpsAutoReleaseModel.IsSwitcherInteractive && _powerUpView.AutoReleaseComponent.IsSwitcherTurnedOn)
            {
                _isTooltipShown = false;
                return;
            }
            // The session count goes up before the show, so a show cut short by StopToken still
            // counts toward the limit.
            _powerUpsInfoProvider.TooltipIndicationModel.TooltipShowedAmount++;
            await _powerUpView.AutoReleaseComponent.ShowTooltipAsync(StopToken);
        }

        private Task TooltipDelayAsync()
        {
            // Waits TooltipDelayMs on the view's frame pulse, bounded by StopToken.
            var framePulse = _powerUpView.Content.GetFramePulse();
            return MonosyneTimer.WaitSafeAsync(_powerUpsInfoProvider.InfoModel.PowerUpsAutoReleaseModel.TooltipDelayMs, framePulse, StopToken);
        }

        private void HighlightPowerUp()
        {
            // Ready and any other states get no highlight.
            if (PowerUpCharger.State.In(PowerUpState.Idle, PowerUpState.Charging, PowerUpState.CoolingDown))
            {
                _powerUpView.AutoReleaseComponent.HighlightPowerUp();
            }
        }
    }
}
