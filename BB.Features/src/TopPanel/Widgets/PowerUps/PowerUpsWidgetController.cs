/*
 * Shows the player's total power-up count in the top panel and opens the store's power-ups tab on
 * click. On start it writes the session total into the view, subscribes to the power-ups event
 * producer and publishes the view through the views holder so other code can reach it. Change
 * events animate the count toward the new session total through the visit animator. OnStop undoes
 * the subscriptions and clears the holder entry.
 */
namespace BB.Features.TopPanel.Widgets.PowerUps
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.Communication;
    using BB.Features.Events;
    using BB.Features.PowerUps.Models;
    using BB.Features.Store.Impression;
    using BB.Features.Store.Models;
    using BB.Features.TopPanel.Widgets.Common;
    using BB.Features.TopPanel.Widgets.Decorations;
    using BB.Features.TopPanel.Widgets.Decorations.Common;
    using BB.Features.TopPanel.Widgets.PowerUps.Views;
    using BB.Features.User.Inventory.PowerUps;
    using BB.Features.VisitAnimator;

    public class PowerUpsWidgetController : WidgetWithDecorationsController<IPowerUpsWidgetView>
    {
        private readonly GameSession _session;
        private readonly IPowerUpsEventProducer _eventProducer;
        private readonly IVisitAnimator<IPowerUpsWidgetView> _visitAnimator;
        private readonly IWidgetViewsHolder _viewsHolder;

        public PowerUpsWidgetController(
            IUiFactory uiFactory,
            IPowerUpsEventProducer eventProducer,
            IVisitAnimator<IPowerUpsWidgetView> visitAnimator,
            GameSession session,
            IWidgetViewsHolder viewsHolder,
            IPowerUpWidgetViewPathResolver pathResolver,
            IWidgetsDecorationsProvider widgetsDecorationsProvider,
            IWidgetDecorationCarouselPresenter widgetDecorationCarouselPresenter,
            IPowerupWidgetDecorationControllerFactory[] decorationControllerFactories)
            : base(uiFactory, pathResolver, widgetsDecorationsProvider, widgetDecorationCarouselPresenter, decorationControllerFactories)
        {
            _session = session;
            _eventProducer = eventProducer;
            _visitAnimator = visitAnimator;
            _viewsHolder = viewsHolder;
        }

        /// <summary>
        /// Tells the decorations base class which widget's decorations to load and present.
        /// </summary>
        protected override WidgetsSupportingDecorations WidgetType => WidgetsSupportingDecorations.Powerups;

        protected override void OnStart()
        {
            base.OnStart();
            // Written here and in InitializeView, so both the started view and any view passed to
            // InitializeView begin at the session total.
            View.Amount = _session.GameInfo.TotalPowerUps;
            _eventProducer.Changed += OnChanged;
            _eventProducer.StartChanging += OnStartChanging;
            // Cleared again in OnStop, so other code sees the view only while the controller is
            // running.
            _viewsHolder.PowerUpsWidget = View;
        }

        protected override void OnStop()
        {
            _eventProducer.Changed -= OnChanged;
            _eventProducer.StartChanging -= OnStartChanging;
            _viewsHolder.PowerUpsWidget = null;
            base.OnStop();
        }

        protected override void InitializeView(IPowerUpsWidgetView view)
        {
            view.Amount = _session.GameInfo.TotalPowerUps;
        }

        protected override void OnClicked()
        {
            // The store opens with no extra context, with the source marked as a top panel click.
            DispatchBubblingEvent(new OpenStoreEvent(StoreTab.PowerUps, StoreOpeningContext.CreateWithoutContext(StoreSourceType.TopPanelClicked)));
        }

        private void OnStartChanging()
        {
            // The view plays its own pulse only when the visit animator has no animation, so this
            // avoids competing with an animated visit.
            View.Animate(_visitAnimator);
        }

        /// <summary>
        /// The per-type arguments are ignored; the widget always shows the session's total across
        /// all power-up types.
        /// </summary>
        private async void OnChanged(PowerUpType type, long current, long previous)
        {
            var amount = _session.GameInfo.TotalPowerUps;
            // The count may step toward the new total during the visit animation, and the
            // assignment after it pins the final value in either case.
            await View.IncrementAsync(amount, _visitAnimator);
            View.Amount = amount;
        }
    }
}
