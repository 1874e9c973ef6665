/*
 * Drives the daily bonus widget: it creates the view, mirrors the bonus model onto it, runs a
 * countdown toward the next date and opens the popup when collect is clicked. OnStart attaches the
 * view, renders the current model once and subscribes to view, producer, facade and countdown
 * events. OnStop removes the view and each of those subscriptions, and OnDispose disposes the
 * view. Model updates, collected bonuses and a stopped countdown all go through
 * OnDailyBonusUpdated, which picks the view state.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.DailyBonus.Analytics;
using BB.Features.DailyBonus.Commands;
using BB.Features.DailyBonus.Models;
using BB.Features.DailyBonus.Views;
using BB.Features.FeaturedSystem;
using BB.Features.Utils;

namespace BB.Features.DailyBonus.Controllers
{
    public class DailyBonusWidgetController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IDailyBonusEventProducer _eventProducer;
        private readonly ICountdown _countdown;
        private readonly IDailyBonusFacade _dailyBonusFacade;
        private readonly IDailyBonusAnalytics _dailyBonusAnalytics;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private readonly IOpenDailyBonusCommand _openDailyBonusCommand;
        
        private IDailyBonusView _dailyBonusWidgetView;
        
        public DailyBonusWidgetController(
            IUiFactory uiFactory,
            IDailyBonusEventProducer eventProducer,
            ICountdown countdown,
            IDailyBonusFacade dailyBonusFacade,
            IDailyBonusAnalytics dailyBonusAnalytics,
            IFeaturedSystemGameConfigs featuredSystemGameConfigs,
            IOpenDailyBonusCommand openDailyBonusCommand
        )
        {
            _uiFactory = uiFactory;
            _eventProducer = eventProducer;
            _countdown = countdown;
            _dailyBonusFacade = dailyBonusFacade;
            _dailyBonusAnalytics = dailyBonusAnalytics;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
            _openDailyBonusCommand = openDailyBonusCommand;
        }

        protected override void OnInitialize()
        {
            _dailyBonusWidgetView = _uiFactory.Create<IDailyBonusView>(true);
        }
        
        protected override void OnStart()
        {
            Canvas.AddChild(_dailyBonusWidgetView);
            // Rendered once before subscribing, so the widget shows the current state without
            // waiting for the first update.
            OnDailyBonusUpdated(_dailyBonusFacade.DailyBonus);

            _dailyBonusWidgetView.CollectClicked += OnCollectClicked;
            _eventProducer.Updated += OnDailyBonusUpdated;
            _dailyBonusFacade.BonusCollected += OnBonusCollected;
            _countdown.Stopped += OnCountdownStopped;
            _countdown.Started += OnCountdownUpdated;
            _countdown.Updated += OnCountdownUpdated;
            
            ReportDailyBonusIconShown();
        }
        
        protected override void OnStop()
        {
            Canvas.RemoveChild(_dailyBonusWidgetView);
            
            _dailyBonusWidgetView.CollectClicked -= OnCollectClicked;
            _eventProducer.Updated -= OnDailyBonusUpdated;
            _dailyBonusFacade.BonusCollected -= OnBonusCollected;
            _countdown.Stopped -= OnCountdownStopped;
            _countdown.Started -= OnCountdownUpdated;
            _countdown.Updated -= OnCountdownUpdated;
        }
        
        protected override void OnDispose()
        {
            _dailyBonusWidgetView.Dispose();
        }
        
        /// <summary>
        /// Both Started and Updated feed the remaining time straight into the view.
        /// </summary>
        private void OnCountdownUpdated(TimeSpan timeSpan)
        {
            _dailyBonusWidgetView.MoreIn = timeSpan;
        }
        
        /// <summary>
        /// An available bonus takes priority over the state: the countdown is set to NextDate and
        /// the plain view is shown. Otherwise ReadyToSpin shows the wheel look, CoolingDown
        /// restarts the countdown and shows the cooldown look, and any other state hides the
        /// widget. Because it is async void, callers do not wait for the animations.
        /// </summary>
        private async void OnDailyBonusUpdated(DailyBonusModel dailyBonus)
        {
            if (dailyBonus.Available)
            {
                SetCountdown(dailyBonus.NextDate);
                await _dailyBonusWidgetView.ShowAsync();
                return;
            }

            switch (dailyBonus.State)
            {
                case DailyBonusState.ReadyToSpin:
                    await _dailyBonusWidgetView.BonusWheelShowAsync();
                    break;
                case DailyBonusState.CoolingDown:
                    SetCountdown(dailyBonus.NextDate);
                    await _dailyBonusWidgetView.CoolDowningShowAsync();
                    break;
                default:
                    await _dailyBonusWidgetView.HideAsync();
                    break;
            }
        }
        
        private void OnBonusCollected(DailyBonusModel model)
        {
            OnDailyBonusUpdated(model);
        }
        
        private void OnCountdownStopped(TimeSpan timeSpan)
        {
            // The handler is detached while the widget refreshes, so a Stopped raised during that
            // refresh does not re-enter it, and it is reattached afterwards.
            _countdown.Stopped -= OnCountdownStopped;
            OnDailyBonusUpdated(_dailyBonusFacade.DailyBonus);
            _countdown.Stopped += OnCountdownStopped;
        }

        private async void OnCollectClicked()
        {
            _dailyBonusAnalytics.ReportOpenDailyBonusClicked();
            await ShowDailyBonusPopupAsync();
        }

        /// <summary>
        /// Reports the icon once per config: the flag is stored on the config object, so later
        /// starts skip the report. Nothing is sent while the config is unavailable.
        /// </summary>
        private void ReportDailyBonusIconShown()
        {
            if (_featuredSystemGameConfigs.DailyBonusConfig.IsAvailable)
            {
                DailyBonusConfig config = _featuredSystemGameConfigs.DailyBonusConfig.Config;
                if (!config.IsDailyBonusIconShownReported)
                {
                    _dailyBonusAnalytics.ReportSwitchDailyBonusIcon();
                    config.IsDailyBonusIconShownReported = true;
                }
            }
        }
        
        private void SetCountdown(DateTime dateTime)
        {
            _countdown.Start(dateTime);
        }
        
        /// <summary>
        /// Opens the popup in DailyBonusFlow with Widget as the source. Only after that command
        /// finishes does it notify parents through a bubbling DailyBonusClosedEvent.
        /// </summary>
        private async Task ShowDailyBonusPopupAsync()
        {
            await _openDailyBonusCommand.ExecuteAsync(this, "Widget", null, DailyBonusPopupControllerFlowType.DailyBonusFlow, true);
            DispatchBubblingEvent(new Events.DailyBonusClosedEvent());
        }
    }
}
