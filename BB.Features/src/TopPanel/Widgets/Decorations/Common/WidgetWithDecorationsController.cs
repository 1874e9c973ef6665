/*
 * Base class for top-panel widgets that show decorations. On start it subscribes to provider
 * changes and initialises the carousel presenter with this widget's type and view component. It
 * then starts the carousel with the current valid decorations and runs all decoration controller
 * factories together against the canvas. A timer-expired event re-reads decorations so that
 * expired ones drop out. OnStop unsubscribes, and the presenter is disposed only in OnDispose.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Timer.Events;
using BB.Features.TopPanel.Widgets.Decorations.Common.Models;
using BB.Features.TopPanel.Widgets.Decorations.Common.Views;


namespace BB.Features.TopPanel.Widgets.Decorations.Common
{
    public abstract class WidgetWithDecorationsController<TWidgetView>
        : WidgetController<TWidgetView>
            where TWidgetView : IWidgetDecorationComponentHolder
    {
        private readonly IWidgetsDecorationsProvider _widgetsDecorationsProvider;
        private readonly IWidgetDecorationCarouselPresenter _carouselPresenter;
        private readonly IWidgetDecorationControllerFactory[] _widgetDecorationControllerFactories;

        /// <summary>
        /// Selects which of the provider's four decoration lists this widget shows and which change
        /// events it accepts.
        /// </summary>
        protected abstract WidgetsSupportingDecorations WidgetType { get; }

        protected WidgetWithDecorationsController(
            IUiFactory uiFactory,
            IWidgetViewPathResolver pathResolver,
            IWidgetsDecorationsProvider widgetsDecorationsProvider,
            IWidgetDecorationCarouselPresenter widgetDecorationCarouselPresenter,
            IWidgetDecorationControllerFactory[] widgetDecorationControllerFactories)
                : base(uiFactory, pathResolver)
        {
            _widgetsDecorationsProvider    = widgetsDecorationsProvider;
            _carouselPresenter             = widgetDecorationCarouselPresenter;
            _widgetDecorationControllerFactories = widgetDecorationControllerFactories;
        }

        /// <summary>
        /// Subscription and the first carousel start happen synchronously; only the factories'
        /// DecorateAsync calls are awaited, all together through Task.WhenAll.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();
            
            _widgetsDecorationsProvider.WidgetDecorationsChanged.Subscribe(UpdateDecorations);
            
            // Must come before the first UpdateDecorations, because StartCarousel relies on the
            // token source and view set here.
            _carouselPresenter.Initialize(this, WidgetType, View.WidgetDecorationComponent);
            _carouselPresenter.CarouselStarted += OnCarouselStartedInner;
            
            // GetWidgetDecorations returns a model already tagged with WidgetType, so it always
            // passes the filter in UpdateDecorations.
            UpdateDecorations(_widgetsDecorationsProvider.GetWidgetDecorations(WidgetType));

            await Task.WhenAll(_widgetDecorationControllerFactories
                .Select(f => f.DecorateAsync(this, Canvas)));
        }

        protected override void OnStop()
        {
            _widgetsDecorationsProvider.WidgetDecorationsChanged.Unsubscribe(UpdateDecorations);
            
            _carouselPresenter.CarouselStarted -= OnCarouselStartedInner;
            base.OnStop();
        }

        protected override void OnDispose()
        {
            _carouselPresenter.Dispose();
            base.OnDispose();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // The provider's stored data has not changed, but re-reading applies IsValid at the
            // current time and drops the expired decoration; the carousel restarts even if the
            // result is the same.
            if (e is DecorationTimerExpiredEvent)
            {
                UpdateDecorations(_widgetsDecorationsProvider.GetWidgetDecorations(WidgetType));

                return true;
            }

            return base.HandleEvent(e);
        }
        
        /// <summary>
        /// Hook for subclasses, called each time the presenter starts a carousel.
        /// </summary>
        protected virtual void OnCarouselStarted(WidgetDecorationsModel widgetsDecorations) { }

        private void UpdateDecorations(WidgetDecorationsModel widgetsDecorations)
        {
            // The provider raises one event per changed widget kind to every subscriber, so each
            // widget keeps only its own.
            if (widgetsDecorations.WidgetType != WidgetType)
            {
                return;
            }

            _carouselPresenter.StartCarousel(widgetsDecorations);
        }

        private void OnCarouselStartedInner(WidgetDecorationsModel decorationsModel)
        {
            OnCarouselStarted(decorationsModel);
        }
    }
}
