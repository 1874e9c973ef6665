/*
 * Manages the break button inside the piggy main popup. It creates the view through the views
 * factory, fills it with the current piggy info and attaches it to the popup. It then binds the
 * purchase feature's content to the view through the featured-system decorator, and only after
 * binding completes does it forward button clicks as the aggregator's BreakButtonClicked event.
 * When an UpdatePiggyViewsEvent reports a changed feature, the view is rebuilt and rebound, and a
 * one-slot semaphore keeps rebuilds from overlapping; stopping removes and disposes the current
 * view.
 */
namespace BB.Features.Piggy.Common.Controllers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Controllers;
    using Data;
    using Events;
    using FeaturedSystem;
    using FeaturedSystem.Features.Content.Binding;
    using FeaturedSystem.Features.Model;
    using FeaturedSystem.Views;
    using Views;
    using Views.MainPopup;

    internal class PiggyBreakButtonController : ControllerBase
    {
        private readonly IPiggyMainPopup _popup;
        private readonly IPiggyService _piggyService;
        private readonly IPiggyViewsFactory _viewsFactory;
        private readonly PiggyEventsAggregator _eventsAggregator;
        private readonly IFeaturedSystemViewDecorator _featuredSystemViewDecorator;

        /// <summary>
        /// Initial count of 1, so only one OnFeatureUpdated rebuild runs at a time and later
        /// updates wait for the earlier one to finish.
        /// </summary>
        private readonly SemaphoreSlim _updateSemaphore;

        /// <summary>
        /// Null until the first AssignViewAsync call succeeds, then replaced on each successful
        /// rebuild.
        /// </summary>
        private IPiggyBreakButtonView _view;

        public PiggyBreakButtonController(IPiggyMainPopup popup, IPiggyService piggyService,
            IPiggyViewsFactory viewsFactory, PiggyEventsAggregator eventsAggregator,
            IFeaturedSystemViewDecorator featuredSystemViewDecorator)
        {
            _popup = popup;
            _piggyService = piggyService;
            _viewsFactory = viewsFactory;
            _eventsAggregator = eventsAggregator;
            _featuredSystemViewDecorator = featuredSystemViewDecorator;

            _updateSemaphore = new SemaphoreSlim(1);
        }

        /// <inheritdoc />
        public override bool HasFastInitialization => true;

        /// <inheritdoc />
        protected override void OnInitialize()
        {
        }

        /// <inheritdoc />
        protected override async void OnStart()
        {
            await AssignViewAsync();
            // AssignViewAsync returns without assigning a view when creation is cancelled, so
            // nothing more is done once the controller is no longer alive.
            if (!IsControllerAlive)
            {
                return;
            }

            // The click handler is attached only when binding completed, so a cancelled or
            // incomplete binding leaves the button without a click handler.
            if (!await BindFeatureAsync(_piggyService.PurchaseFeature))
            {
                return;
            }

            _view.ButtonClicked += ViewOnButtonClicked;
        }

        /// <inheritdoc />
        protected override bool HandleEvent(IEvent e)
        {
            // Only updates that carry a changed feature trigger a rebuild and are reported as
            // handled; every other event goes to the base handler.
            if (e is UpdatePiggyViewsEvent updateEvent && updateEvent.IsFeatureUpdated)
            {
                OnFeatureUpdated(updateEvent.Feature);
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStop()
        {
            RemoveView();
        }

        protected override void OnDispose()
        {
            _updateSemaphore.Dispose();
        }

        private void ViewOnButtonClicked()
        {
            _eventsAggregator.BreakButtonClicked.Raise();
        }

        private async void OnFeatureUpdated(FeatureModel feature)
        {
            try
            {
                // Waiting on StopToken means stopping the controller cancels queued rebuilds, and
                // the resulting OperationCanceledException is swallowed below once the controller
                // is no longer alive.
                await _updateSemaphore.WaitAsync(StopToken);

                // The view is rebuilt with fresh data rather than rebound in place; the handler
                // is moved from the old view to the new one once binding succeeds.
                if (_view != null)
                {
                    _view.ButtonClicked -= ViewOnButtonClicked;
                }

                Canvas.RemoveChild(_view);

                await AssignViewAsync();
                // Binds the feature carried by the event rather than reading PurchaseFeature
                // again.
                if (IsControllerAlive && await BindFeatureAsync(feature))
                {
                    _view.ButtonClicked += ViewOnButtonClicked;
                }
            }
            catch (OperationCanceledException) when (!IsControllerAlive)
            {
            }
            finally
            {
                // Release is skipped once DisposeToken is cancelled, because OnDispose disposes
                // the semaphore.
                if (!DisposeToken.IsCancellationRequested)
                {
                    _updateSemaphore.Release();
                }
            }
        }

        private async Task AssignViewAsync()
        {
            var result = await _viewsFactory.CreateBreakButtonAsync(StopToken);
            // On cancellation _view keeps whatever it held before, which is null on the first
            // start.
            if (result.IsCancelled)
            {
                return;
            }

            _view = result.Result;
            // The view receives the piggy info as it is at creation time, and this controller
            // pushes no later info changes into it.
            _view.SetData(_piggyService.Info);

            _popup.SetBreakButton(_view);
        }

        private void RemoveView()
        {
            // The view may never have been created if the first creation was cancelled.
            if (_view != null)
            {
                _view.ButtonClicked -= ViewOnButtonClicked;
                _popup.RemoveBreakButton(_view);
                _view.Dispose();
            }
        }

        private async Task<bool> BindFeatureAsync(FeatureModel feature)
        {
            var parameters = new FeatureComponentsBinderParameters(true, FeaturedViewFacadeParameters.CustomView);
            var result = await _featuredSystemViewDecorator.BindContentAsync(_view, feature, this, StopToken,
                parameters);

            // Only cancellation raises FeatureBindingFailed, but the caller treats any result that
            // is not completed as a failure.
            if (result.IsCancelled)
            {
                _eventsAggregator.FeatureBindingFailed.Raise();
            }

            return result.IsCompleted;
        }
    }
}
