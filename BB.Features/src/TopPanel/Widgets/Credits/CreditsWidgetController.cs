/*
 * Drives the credits widget in the top panel. It fills the view with the session's credit balance
 * and keeps it current by listening to the credits event producer while started. A click opens the
 * store's credits tab, and when the decoration carousel starts it reports a sale-timer flag. While
 * started it also publishes its view through the widget views holder so other code can reach it,
 * and it gives the decorations base no decoration controller factories.
 */
namespace BB.Features.TopPanel.Widgets.Credits
{
    using System.Linq;
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.Communication;
    using BB.Features.Events;
    using BB.Features.Store.Impression;
    using BB.Features.Store.Models;
    using BB.Features.TopPanel.Widgets.Common;
    using BB.Features.TopPanel.Widgets.Credits.Events;
    using BB.Features.TopPanel.Widgets.Credits.Views;
    using BB.Features.TopPanel.Widgets.Decorations;
    using BB.Features.TopPanel.Widgets.Decorations.Common;
    using BB.Features.TopPanel.Widgets.Decorations.Common.Models;
    using BB.Features.User.Inventory.Credits;
    using BB.Features.VisitAnimator;

    public class CreditsWidgetController : WidgetWithDecorationsController<ICreditsWidgetView>
    {
        private readonly GameSession _session;
        private readonly ICreditsEventProducer _eventProducer;
        private readonly IVisitAnimator<ICreditsWidgetView> _visitAnimator;
        private readonly IWidgetViewsHolder _viewsHolder;
        private readonly ITopTimerDecorationAvailabilityProvider _topTimerDecorationAvailabilityProvider;

        public CreditsWidgetController(
            IUiFactory uiFactory,
            ICreditsEventProducer eventProducer,
            IVisitAnimator<ICreditsWidgetView> visitAnimator,
            GameSession session,
            IWidgetViewsHolder viewsHolder,
            ICreditsWidgetViewPathResolver pathResolver,
            IWidgetsDecorationsProvider widgetsDecorationsProvider,
            IWidgetDecorationCarouselPresenter widgetDecorationCarouselPresenter,
            ITopTimerDecorationAvailabilityProvider topTimerDecorationAvailabilityProvider) : base(uiFactory, pathResolver, widgetsDecorationsProvider, widgetDecorationCarouselPresenter, System.Array.Empty<IWidgetDecorationControllerFactory>())
        {
            _session = session;
            _eventProducer = eventProducer;
            _visitAnimator = visitAnimator;
            _viewsHolder = viewsHolder;
            _topTimerDecorationAvailabilityProvider = topTimerDecorationAvailabilityProvider;
        }

        /// <summary>
        /// Tells the decorations base that these decorations belong to the credits widget.
        /// </summary>
        protected override WidgetsSupportingDecorations WidgetType => WidgetsSupportingDecorations.Credits;

        /// <summary>
        /// base.OnStart runs before the subscription and the holder entry are added, and OnStop
        /// removes them in reverse order before calling base.OnStop.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            _eventProducer.Changed += OnChanged;
            _viewsHolder.CreditsWidget = View;
        }

        protected override void OnStop()
        {
            _eventProducer.Changed -= OnChanged;
            _viewsHolder.CreditsWidget = null;
            base.OnStop();
        }

        protected override void InitializeView(ICreditsWidgetView view)
        {
            view.Amount = _session.UserInventory.Credits;
            // The "more in" text always starts hidden.
            view.MoreInVisible = false;
        }

        protected override void OnClicked()
        {
            DispatchBubblingEvent(new OpenStoreEvent(StoreTab.Credits, StoreOpeningContext.CreateWithoutContext(StoreSourceType.TopPanelClicked)));
        }

        /// <summary>
        /// Only a positive difference animates. With previous 100 and current 150, the view counts
        /// up from 100 by 50; a drop or no change skips straight to setting the amount. Either way
        /// the amount ends at current and the visit animator is cancelled afterwards.
        /// </summary>
        private async void OnChanged(long current, long previous)
        {
            var increment = current - previous;
            if (increment > 0)
            {
                await View.IncrementAsync(previous, increment, _visitAnimator);
            }

            View.Amount = current;
            _visitAnimator.Cancel();
        }

        /// <summary>
        /// The flag starts true and changes only when at least one decoration has a timer; it then
        /// becomes the inverse of top-timer availability. For example, a timed decoration with the
        /// top timer available gives false, and no timed decoration gives true regardless of
        /// availability.
        /// </summary>
        protected override void OnCarouselStarted(WidgetDecorationsModel widgetsDecorations)
        {
            var hasSaleTimer = true;
            if (widgetsDecorations.Decorations.Any(x => x.HasTimer))
            {
                hasSaleTimer = !_topTimerDecorationAvailabilityProvider.IsAvailable;
            }

            DispatchBubblingEvent(new CreditsWidgetUpdatedEvent(hasSaleTimer));
        }
    }
}
