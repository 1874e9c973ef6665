/*
 * Runs the pre-round Lightning widget: a small view added to the canvas whose button opens a popup
 * holding the maximized jackpot view. OnStart builds both views in parallel through the views
 * factory, and it wires the button and the promo events only for the views that actually loaded;
 * OnStop mirrors that wiring when it tears things down. While the popup is open, an active
 * increment promo drives two things: a timer that reveals the promo state, and a countdown that
 * writes the time left into the popup. Jackpot values and the double-jackpot flag go both to the
 * popup view and to the shared JackpotAmounts models.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.PreRoundBffWidget.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;
using BB.Commands;
using BB.Controllers;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior.Settings;
using BB.Utils;
using Monosyne;
using BB.Features.Utils;
using BB.Features.Utils.Showing;

namespace BB.Bingo.RoomModules.Lightning.PreRoundBffWidget
{
    internal class LightningPreRoundBffWidgetController : ControllerBase
    {
        #region Fields

        private readonly ILightningViewsFactory                                _lightningViewsFactory;
        private readonly IBingoRoomPromosService                               _cityPromosService;
        private readonly ILightningInfoProvider                                _lightningInfoProvider;
        private readonly Func<IRoundPromoBadgeViewPresenter>                   _promoTimerPresenterFactory;
        private readonly IBffModuleInfoProvider                                _bffModuleInfoProvider;
        private readonly IBingoSoundPlayer                                     _soundPlayer;
        private readonly IShowPopupCommand                                     _showPopupCommand;
        private readonly Func<ShowingBehaviorFactory>                          _showingBehaviorFactory;
        private          ILightningPreRoundBffWidgetView                       _bffWidgetView;
        private          ILightningPreRoundMaximizedWidgetView                 _maximizedWidgetView;
        /// <summary>
        /// The timer and countdown exist only while an increment promo is being tracked.
        /// ActivateIncrementPromo replaces them, and DeactivateIncrementPromo stops them but does
        /// not clear the fields.
        /// </summary>
        private          GameTimer                                             _incrementPromoTimer;
        private          ICountdown                                            _incrementPromoTimerCountdown;
        private          IRoundPromoBadgeViewPresenter                         _promoTimerPresenter;
        /// <summary>
        /// True only while the popup awaited in OnMinigameButtonClicked is open.
        /// TryActivateIncrementPromo refuses to start the timers otherwise.
        /// </summary>
        private          bool                                                  _isPopupShown;

        #endregion


        #region Properties

        public override bool HasFastInitialization => true;
        /// <summary>
        /// Both view fields stay null until their async creation succeeds, and these two flags read
        /// that null state to decide what to wire and what to tear down.
        /// </summary>
        private         bool IsWidgetActive => _bffWidgetView != null;
        private         bool IsMaximizedWidgetActive => _maximizedWidgetView != null;

        #endregion

        #region Constructor

        public LightningPreRoundBffWidgetController(ILightningViewsFactory lightningViewsFactory,
            IBingoRoomPromosService cityPromosService,
            ILightningInfoProvider lightningInfoProvider,
            Func<IRoundPromoBadgeViewPresenter> promoTimerPresenterFactory,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IFeatureModsSoundPlayerProvider soundPlayerProvider,
            IShowPopupCommand showPopupCommand,
            Func<ShowingBehaviorFactory> showingBehaviorFactory) {
            _lightningViewsFactory = lightningViewsFactory;
            _cityPromosService = cityPromosService;
            _lightningInfoProvider = lightningInfoProvider;
            _promoTimerPresenterFactory = promoTimerPresenterFactory;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            // The sound player is resolved once, for the Lightning modifier.
            _soundPlayer = soundPlayerProvider.Provide(BingoModifiers.Lightning);
            _showPopupCommand = showPopupCommand;
            _showingBehaviorFactory = showingBehaviorFactory;
        }

        #endregion

        #region Events

        #endregion

        #region Methods

        #region ControllerBase implementation

        protected override void OnInitialize() {
        }

        protected override async void OnStart() {
            // Both views load concurrently, and either may stay null if its load is cancelled or
            // the controller dies meanwhile.
            await Task.WhenAll(
                CreateBffWidgetViewAsync(),
                CreateMaximizedWidgetViewAsync()
            );

            // Without the small widget nothing can open the popup, so no handler is wired. OnStop
            // checks the same flags, so it only unsubscribes handlers that were added here.
            if (!IsControllerAlive || !IsWidgetActive) 
                return;

            _bffWidgetView.MinigameButtonClicked += OnMinigameButtonClicked;

            // The promo handlers touch the maximized view, so they are wired only when that view
            // exists.
            if (!IsMaximizedWidgetActive) 
                return;

            _cityPromosService.PromoActivated += OnPromoActivated;
            _cityPromosService.PromoEnded += OnPromoEnded;
        }

        protected override void OnStop() {
            if (IsWidgetActive) {
                // Deactivation calls into the maximized view, so it must run before
                // RemoveMaximizedWidgetView below disposes that view.
                if (IsMaximizedWidgetActive) {
                    _cityPromosService.PromoActivated -= OnPromoActivated;
                    _cityPromosService.PromoEnded -= OnPromoEnded;
                    DeactivateIncrementPromo();
                }
                
                RemoveBffWidgetView();
            }

            // This runs even when the small widget failed to load, so a maximized view that was
            // created on its own still goes through removal.
            RemoveMaximizedWidgetView();
        }

        protected override void OnDispose() {
        }

        #endregion

        private async Task CreateBffWidgetViewAsync() {
            var bffWidgetResult = await _lightningViewsFactory.CreatePreRoundBffWidgetViewAsync(StopToken);
            // On cancellation or a dead controller, any created view is disposed and the field
            // stays null, which leaves IsWidgetActive false.
            if (bffWidgetResult.IsCancelled || IsControllerDead) {
                bffWidgetResult.DisposeIfCompleted();
                return;
            }

            _bffWidgetView = bffWidgetResult.Result;
            Canvas.AddChild(_bffWidgetView);
        }

        private void RemoveBffWidgetView() {
            _bffWidgetView.MinigameButtonClicked -= OnMinigameButtonClicked;
            Canvas.RemoveChild(_bffWidgetView);
            _bffWidgetView = null;
        }

        private async Task CreateMaximizedWidgetViewAsync() {
            var maximizedWidgetResult = await _lightningViewsFactory.CreatePreRoundMaximizedWidgetViewAsync(StopToken);
            if (maximizedWidgetResult.IsCancelled || IsControllerDead) {
                maximizedWidgetResult.DisposeIfCompleted();
                return;
            }
            
            // The maximized view is not added to the canvas; it is only shown later as a popup by
            // OnMinigameButtonClicked.
            _maximizedWidgetView = maximizedWidgetResult.Result;
            
            // Jackpot texts and states are filled in before the view can first be shown.
            UpdateBadgeContent();
            
            // A fresh presenter is made for this view and is disposed together with it in
            // RemoveMaximizedWidgetView.
            _promoTimerPresenter = _promoTimerPresenterFactory();
            await _promoTimerPresenter.PresentAtAsync(_maximizedWidgetView, StopToken);
        }

        private void RemoveMaximizedWidgetView() {
            _maximizedWidgetView.DisposeIfNotNull();
            _maximizedWidgetView = null;
            
            _promoTimerPresenter.DisposeIfNotNull();
            _promoTimerPresenter = null;
        }

        private void TryActivateIncrementPromo() {
            // The timers run only while the popup is open, so a promo that starts while it is
            // closed waits for the next button click.
            if (!IsWidgetActive || !_isPopupShown)
                return;
            
            // The fixed increment promo is preferred; the dynamic one is used only when the fixed
            // one is not active.
            if (!_cityPromosService.TryGetActivePromo<IPromo>(PromoType.LightningIncrementPromo, out var incrementPromo)
                &&
                !_cityPromosService.TryGetActivePromo<IPromo>(PromoType.LightningIncrementDynamicPromo, out incrementPromo))
                return;

            ActivateIncrementPromo(incrementPromo);
        }

        private void ActivateIncrementPromo(IPromo incrementPromo) {
            // Stopping the previous timer and countdown first keeps their handlers from being
            // attached twice.
            DeactivateIncrementPromo();
            var framePulse = Canvas.GetFramePulse();
            
            // The timer waits the configured interval plus the length of the view's show_promo
            // state. For example, an interval of 3000 ms and a 500 ms state give 3500 ms before
            // OnIncrementPromoTimerElapsed fires.
            var shouldShowPromoTime = (float)_lightningInfoProvider.Config.IncrementPromoIntervalMs + _maximizedWidgetView.ShowPromoStateDurationMs;
            _incrementPromoTimer = new GameTimer(shouldShowPromoTime, framePulse);
            _incrementPromoTimer.Elapsed += OnIncrementPromoTimerElapsed;
            _incrementPromoTimer.Start();
            
            _incrementPromoTimerCountdown = new Countdown(framePulse);
            _incrementPromoTimerCountdown.Updated += OnIncrementPromoTimerCountdownUpdated;
            // The countdown runs toward the chosen promo's end time and reports each tick to
            // OnIncrementPromoTimerCountdownUpdated.
            _incrementPromoTimerCountdown.Start(incrementPromo.EndTime);
        }

        private void DeactivateIncrementPromo() {
            // The badge returns to its default state even when no timer was running, so this also
            // works as a plain reset. It requires the maximized view to exist.
            _maximizedWidgetView.HideIncrementPromo();
            
            if (_incrementPromoTimer != null) {
                _incrementPromoTimer.Elapsed -= OnIncrementPromoTimerElapsed;
                _incrementPromoTimer.Stop();
            }
            
            if (_incrementPromoTimerCountdown != null) {
                _incrementPromoTimerCountdown.Updated -= OnIncrementPromoTimerCountdownUpdated;
                _incrementPromoTimerCountdown.Stop();
            }
        }

        #region Handlers
        
        private async void OnMinigameButtonClicked() {
            UpdateBadgeContent();
            
            // The flag must be set before TryActivateIncrementPromo, which returns early while it
            // is false.
            _isPopupShown = true;
            TryActivateIncrementPromo();
            // This awaits until the popup closes, with a fade and tap-outside cancel built from a
            // new ShowingBehaviorFactory on each click.
            await _showPopupCommand.ShowPopupAsync(this, _maximizedWidgetView, _showingBehaviorFactory().WithFade().WithCancelOnTapOutside().Create());
            _isPopupShown = false;
            
            // If the controller stopped while the popup was open, OnStop has already deactivated
            // the promo and disposed the view, so this step is skipped.
            if (IsControllerAlive) 
                DeactivateIncrementPromo();
        }

        private void OnIncrementPromoTimerElapsed() {
            // The promo may have ended since the timer started. If neither increment promo is
            // still active, the timers are torn down instead of showing the promo.
            if (_cityPromosService.IsAnyPromoActive(PromoType.LightningIncrementPromo, PromoType.LightningIncrementDynamicPromo)) {
                _soundPlayer.PlaySound("show_increment");
                _maximizedWidgetView.ShowIncrementPromo();
            } else {
                DeactivateIncrementPromo();
            }
        }

        private void OnIncrementPromoTimerCountdownUpdated(TimeSpan timeSpan) {
            _maximizedWidgetView.SetPromoTimerText(timeSpan.ToShortDescriptionString());
        }

        private void OnPromoActivated(IPromo promo) {
            // Only the fixed increment promo and the double jackpot promo are acted on here; other
            // types fall through the switch.
            switch (promo.Type) {
                case PromoType.LightningIncrementPromo:
                    DeactivateIncrementPromo();
                    // Restarting resets the timer length and points the countdown at the new
                    // promo's end time. Nothing starts while the popup is closed.
                    TryActivateIncrementPromo();
                    break;

                case PromoType.LightningDoubleJackpotPromo:
                    UpdateBadgeContent();
                    break;
            }
        }

        private void OnPromoEnded(IPromo promo) {
            switch (promo.Type) {
                case PromoType.LightningIncrementPromo:
                    DeactivateIncrementPromo();
                    // After the fixed promo ends, TryActivateIncrementPromo falls back to a
                    // dynamic promo that is still active, if there is one.
                    TryActivateIncrementPromo();
                    break;

                case PromoType.LightningIncrementDynamicPromo: {
                    // Timers are left running while the fixed promo is active, because
                    // TryActivateIncrementPromo would have picked that promo over the dynamic one.
                    if (!_cityPromosService.IsPromoActive(PromoType.LightningIncrementPromo)) {
                        DeactivateIncrementPromo();
                    }
                    
                    break;
                }
                case PromoType.LightningDoubleJackpotPromo:
                    // Refreshing switches the badge rows back from promo values to regular values.
                    UpdateBadgeContent();
                    break;
            }
        }

        #endregion

        private void UpdateBadgeContent() {
            // Jackpots are looked up for the mode currently selected in the BFF module, so the
            // displayed values follow that mode.
            var jackpots = _lightningInfoProvider.RoundModel.GetJackpotsByModeId(_bffModuleInfoProvider.CurrentMode.ModeId);
            var isDoublePromoActive = _cityPromosService.IsPromoActive(PromoType.LightningDoubleJackpotPromo);
            _maximizedWidgetView.UpdateBadgeContent(jackpots, isDoublePromoActive);

            foreach (var jackpot in jackpots) {
                // First throws if JackpotAmounts has no entry for a jackpot type, so each type
                // returned for the mode needs a matching amount model.
                var amountModel = _lightningInfoProvider.JackpotAmounts.First(a => a.JackpotType == jackpot.Type);
                amountModel.Amount = jackpot.Value;
                // When the double jackpot promo is off, DoublePromoAmount is reset to 0, so
                // readers of JackpotAmounts see no leftover promo value.
                amountModel.DoublePromoAmount = isDoublePromoActive ? jackpot.PromoValue : 0;
            }
        }

        #endregion
    }
}
