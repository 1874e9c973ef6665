/*
 * Keeps the pre-round progress widget on the controller's canvas while the controller runs. It
 * builds the widget asynchronously on start and removes it on stop. After each end-of-round flow
 * it rebuilds the widget if milestones changed. Once the first milestone is reached, it shows the
 * widget expanded with auto-scroll under an invisible overlay, then waits for the widget to
 * collapse. When a chest promo ends it hides the promo reward, and a manual unwrap plays a sound
 * and sends analytics.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget
{
    using System.Threading.Tasks;
    using Common;
    using Common.Models;
    using Bingo.Common.Sounds;
    using Controllers;
    using BB.Assets;
    using Room.Common.Events;
    using Room.Common.Promo;
    using Room.Common.Mods;

    internal class BingoProgressivePreRoundProgressWidgetController : ControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoProgressiveInfoProvider _bingoProgressiveInfoProvider;
        private readonly IBingoProgressiveViewsFactory _bingoProgressiveViewsFactory;
        private readonly IBingoProgressiveAnalytics _bingoProgressiveAnalytics;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly IBingoSoundPlayer _soundPlayer;
        private readonly IBingoRoomPromosService _cityPromoService;

        private IBingoProgressivePreRoundProgressWidgetView _widgetView;

        public BingoProgressivePreRoundProgressWidgetController(
            BingoEventAggregator bingoEventAggregator,
            IBingoProgressiveInfoProvider bingoProgressiveInfoProvider,
            IBingoProgressiveViewsFactory bingoProgressiveViewsFactory,
            IBingoProgressiveAnalytics bingoProgressiveAnalytics,
            IOverlayFactory overlayFactory,
            ViewContextFactory viewContextFactory,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
            IBingoRoomPromosService cityPromoService)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _bingoProgressiveInfoProvider = bingoProgressiveInfoProvider;
            _bingoProgressiveViewsFactory = bingoProgressiveViewsFactory;
            _bingoProgressiveAnalytics = bingoProgressiveAnalytics;
            _overlayFactory = overlayFactory;
            _viewContextFactory = viewContextFactory;

            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.BingoProgressive);
            _cityPromoService = cityPromoService;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// A non-null widget view is the only record that the widget is on the canvas; ShowWidget
        /// sets it and HideWidget clears it.
        /// </summary>
        private bool IsBadgeActive => _widgetView != null;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// The handlers are attached before the await, so a round end or promo end can arrive while
        /// the first widget is still being created.
        /// </summary>
        protected override async void OnStart()
        {
            _cityPromoService.PromoEnded += OnPromoEnded;
            _bingoEventAggregator.Room.EndRoundFlowCompleted.Subscribe(OnEndRoundSummaryFlowCompleted);

            await TryShowWidgetAsync();
        }

        protected override void OnStop()
        {
            _cityPromoService.PromoEnded -= OnPromoEnded;
            _bingoEventAggregator.Room.EndRoundFlowCompleted.Unsubscribe(OnEndRoundSummaryFlowCompleted);

            // HideWidget dereferences _widgetView, so it is called only while a widget is shown.
            if (IsBadgeActive)
            {
                HideWidget();
            }
        }

        protected override void OnDispose()
        {
        }

        private async void OnEndRoundSummaryFlowCompleted()
        {
            if (_bingoProgressiveInfoProvider.InfoModel.IsMilestonesUpdated)
            {
                await RecreateWidgetAsync();
                // The controller can be stopped while the rebuild is pending; this check keeps the
                // flow from going on afterwards.
                if (!IsControllerAlive)
                {
                    return;
                }
            }

            if (IsBadgeActive)
            {
                if (_bingoProgressiveInfoProvider.IsFirstMilestoneReached)
                {
                    // The invisible overlay covers the widget's view context for the whole
                    // expand-and-scroll animation. Both are disposed as soon as the animation
                    // completes.
                    using (var widgetViewContext = 
                        _viewContextFactory.Invoke(_widgetView.Content, "BingoProgressivePreRoundProgressWidgetViewContext"))
                    using (_overlayFactory.Show(widgetViewContext, OverlaySettings.InvisibleOverlay))
                    {
                        await _widgetView.ShowExpandedWithAutoScrollAsync();
                    }

                    // OnStop can remove the widget during the animation, so liveness and the
                    // widget are both checked again before waiting.
                    if (!IsControllerAlive || !IsBadgeActive)
                    {
                        return;
                    }

                    // The wait takes StopToken, which ties it to the controller's stop.
                    await _widgetView.WaitForAutoCollapseAsync(StopToken);
                }
            }
        }

        private void OnPromoEnded(IPromo promo)
        {
            if (promo.Type == PromoType.BingoProgressiveChest)
            {
                HidePromoReward();
            }
        }

        private void HideWidget()
        {
            _widgetView.UnwrappedManually -= OnWidgetUnwrappedManually;
            Canvas.RemoveChild(_widgetView);

            _widgetView = null;
        }

        private async Task TryShowWidgetAsync()
        {
            var viewResult = await _bingoProgressiveViewsFactory.CreateProgressWidgetViewAsync(StopToken);
            // Showing is skipped when creation was cancelled or a widget already exists. For
            // example, RecreateWidgetAsync may have made one after a round ended while this call
            // was still waiting.
            if (viewResult.IsCancelled || IsBadgeActive)
            {
                return;
            }

            ShowWidget(viewResult.Result);
        }

        private void OnWidgetUnwrappedManually()
        {
            _soundPlayer.PlaySound("sound_map_open");
            _bingoProgressiveAnalytics.SendOpeningMilestonesTrailBarWidget();
        }

        private void HidePromoReward()
        {
            // The reward stays visible if another chest promo is still active after this one
            // ended.
            if (IsBadgeActive && !_cityPromoService.IsPromoActive(PromoType.BingoProgressiveChest))
            {
                _widgetView.HidePromoReward();
            }
        }

        private async Task RecreateWidgetAsync()
        {
            var viewResult = await _bingoProgressiveViewsFactory.CreateProgressWidgetViewAsync(StopToken);

            if (viewResult.IsCancelled)
            {
                return;
            }
            
            // Unlike TryShowWidgetAsync, this replaces an existing widget. The old one is unhooked
            // and removed only once the new view is ready, so a cancelled build leaves the old
            // widget in place.
            if (IsBadgeActive)
            {
                HideWidget();
            }

            ShowWidget(viewResult.Result);
        }

        private void ShowWidget(IBingoProgressivePreRoundProgressWidgetView widget)
        {
            _widgetView = widget;
            Canvas.AddChild(_widgetView);
            // The handler is subscribed after the widget is added and removed in HideWidget, so a
            // replaced widget no longer triggers the sound or analytics.
            _widgetView.UnwrappedManually += OnWidgetUnwrappedManually;
        }
    }
}
