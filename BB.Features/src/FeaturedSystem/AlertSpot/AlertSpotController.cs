/*
 * Runs the alert-spot carousel: it loads every feature fetched for the alert-spot trigger, renders
 * each into a content view, and cycles them through two host views that are swapped with show and
 * hide animations. The loaded spots are kept in a shared linked list. Loading appends to it, the
 * expiration events remove from it, and the carousel walks it node by node, wrapping to the start.
 * A TaskCompletionSource makes the carousel wait until the first spot has loaded, or until stop
 * releases it. Each displayed spot records one impression per feature id through the impression
 * repository, and the enable and disable events switch the Disabled flag on every loaded spot.
 */
using Core;
using Core.Utils;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using BB.Features.Communication.Authentication;
using BB.Features.ErrorHandling;
using BB.Features.Events;
using BB.Utils;
using XLog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.AlertSpot.CustomActionHandlers;
using BB.Features.FeaturedSystem.AlertSpot.Views;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Processing;
using BB.Features.FeaturedSystem.Triggering;

namespace BB.Features.FeaturedSystem.AlertSpot
{
    public class AlertSpotController : ControllerBase
    {
        #region Private fields

        private readonly IUiFactory _uiFactory;
        /// <summary>
        /// The order of this list is the display order; new spots are appended at the end.
        /// </summary>
        private readonly LinkedList<AlertSpot> _alertSpots;
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;
        private readonly IFeaturedViewProvider _viewProvider;
        private readonly IFeaturedSystemViewDecorator _featuredSystemViewDecorator;
        private readonly IAlertSpotManager _manager;
        private readonly IFeatureExpirationObserver _featureExpirationObserver;
        private readonly FeaturedSystemEventAggregator _featuredSystemEventAggregator;
        private readonly IFeaturedSystemRepository _featuredSystemRepository;
        private readonly IAlertSpotImpressionRepository _impressionRepository;
        private readonly IAlertSpotLinkActionCustomHandler _alertSpotLinkActionCustomHandler;

        /// <summary>
        /// Set to true by the first successful AddAlertSpotAsync and to false by OnStop, whichever
        /// comes first; later calls to TrySetResult do nothing.
        /// </summary>
        private TaskCompletionSource<bool> _alertSpotReceivedSource;
        /// <summary>
        /// The two hosts alternate, so one can animate out while the other animates in.
        /// </summary>
        private IAlertSpotView _primaryView;
        private IAlertSpotView _secondaryView;

        #endregion

        #region Constructors & Destructor

        public AlertSpotController(IUiFactory uiFactory, IFeaturesFetcher featuresFetcher,
            IFeaturedViewProvider viewProvider, IFeaturedSystemViewDecorator featuredSystemViewDecorator,
            IFeatureWorkflowProcessor featureWorkflowProcessor, IAlertSpotManager manager, 
            IFeatureExpirationObserver featureExpirationObserver,
            FeaturedSystemEventAggregator featuredSystemEventAggregator, 
            IFeaturedSystemRepository featuredSystemRepository,
            IAlertSpotImpressionRepository impressionRepository,
            IAlertSpotLinkActionCustomHandler alertSpotLinkActionCustomHandler)
        {
            _uiFactory = uiFactory;
            _featuresFetcher = featuresFetcher;
            _viewProvider = viewProvider;
            _featuredSystemViewDecorator = featuredSystemViewDecorator;
            _manager = manager;
            _featureWorkflowProcessor = featureWorkflowProcessor;
            _featureExpirationObserver = featureExpirationObserver;
            _featuredSystemEventAggregator = featuredSystemEventAggregator;
            _featuredSystemRepository = featuredSystemRepository;
            _impressionRepository = impressionRepository;
            _alertSpotLinkActionCustomHandler = alertSpotLinkActionCustomHandler;

            _alertSpots = new LinkedList<AlertSpot>();
        }

        #endregion

        #region Private properties

        [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Local")]
        private IAlertSpotView CurrentView { get; set; }

        /// <summary>
        /// Always whichever of the two hosts is not current.
        /// </summary>
        private IAlertSpotView NextView => CurrentView == _primaryView ? _secondaryView : _primaryView;

        #endregion

        #region Overrides of ControllerBase

        protected override void OnInitialize()
        {
            // Both hosts are created once here and live until OnDispose; start and stop only
            // attach and detach them.
            _primaryView = _uiFactory.Create<IAlertSpotView>(true);
            _secondaryView = _uiFactory.Create<IAlertSpotView>(true);
        }

        protected override async void OnStart()
        {
            // Expiration is wired before loading starts, so features that expire while later ones
            // are still loading are still handled.
            _featureExpirationObserver.FeatureExpired += OnFeatureExpired;
            _featuredSystemEventAggregator.FeatureExpired.Subscribe(OnFeatureExpired);

            // A new source is created on every start, so a restarted controller waits for fresh
            // loads instead of reusing the earlier result.
            _alertSpotReceivedSource = new TaskCompletionSource<bool>();
            var token = StopToken;

            CurrentView = _primaryView;
            Canvas.AddChild(_primaryView);
            Canvas.AddChild(_secondaryView);

            var rawAlertSpots = _featuresFetcher.Fetch(PredefinedTriggeringParams.AlertSpot);
            // Spots are loaded one after another, so the list order follows the fetch order. The
            // token is checked after each one so that a stop during loading ends start early.
            foreach (var feature in rawAlertSpots)
            {
                await AddAlertSpotAsync(feature);
                if (token.IsCancellationRequested)
                    return;
            }

            // The enable and disable events are subscribed only after loading finishes, so they
            // affect spots that are already in the list.
            _manager.AlertSpotEnabled += OnAlertSpotEnabled;
            _manager.AlertSpotDisabled += OnAlertSpotDisabled;

            await AlertsCarouselAsync(token);
        }

        protected override void OnStop()
        {
            _manager.AlertSpotEnabled -= OnAlertSpotEnabled;
            _manager.AlertSpotDisabled -= OnAlertSpotDisabled;

            _featureExpirationObserver.FeatureExpired -= OnFeatureExpired;
            _featuredSystemEventAggregator.FeatureExpired.Unsubscribe(OnFeatureExpired);

            // This wakes a carousel that is still waiting for its first spot, and it then returns
            // on false.
            _alertSpotReceivedSource.TrySetResult(false);

            _primaryView.RemoveContent();
            _secondaryView.RemoveContent();

            Canvas.RemoveChild(_primaryView);
            Canvas.RemoveChild(_secondaryView);

            // Each spot's content view is disposed here. The two host views are only detached,
            // because they are reused on the next start.
            foreach (var item in _alertSpots)
            {
                item.View.Dispose();
            }

            _alertSpots.Clear();
        }

        protected override void OnDispose()
        {
            _primaryView.Dispose();
            _secondaryView.Dispose();
            _featureExpirationObserver.Dispose();
        }

        #endregion

        #region Private methods

        private void OnAlertSpotEnabled()
        {
            SetAlertSpotDisabled(false);
        }

        private void OnAlertSpotDisabled()
        {
            SetAlertSpotDisabled(true);
        }

        private void OnFeatureExpired(FeatureModel feature)
        {
            OnFeatureExpired(feature.Id);
        }

        /// <summary>
        /// The first match is removed, then the first spot whose link points at the expired feature
        /// is removed too. That linked spot's own feature is also expired in the repository,
        /// because its link target no longer exists. At most one spot is removed for each rule.
        /// </summary>
        private void OnFeatureExpired(ulong featureId)
        {
            //This is the Alert Spot itself
            var alertSpot = _alertSpots.FirstOrDefault(item => item.Facade.ImpressionModel.FeatureId == featureId);
            if (alertSpot != null)
            {
                _alertSpots.Remove(alertSpot);
            }

            // This is and Alert Spot that Links to the current feature
            var redirectedSpot = _alertSpots.FirstOrDefault(item => item.Facade.LinkFeatureId == featureId);
            if (redirectedSpot != null)
            {
                _alertSpots.Remove(redirectedSpot);
                _featuredSystemRepository.Expire(redirectedSpot.Facade.ImpressionModel.FeatureId);
            }
        }

        private async Task AlertsCarouselAsync(CancellationToken token)
        {
            // With no spot loaded, this waits until one arrives or stop sets false.
            var received = await _alertSpotReceivedSource.Task;
            if (!received || token.IsCancellationRequested)
                return;

            // The list may have been emptied by expiration between the signal and this point.
            var node = _alertSpots.First;
            if (node == null)
                return;

            var alertSpot = node.Value;
            CurrentView.SetContent(alertSpot.View);

            await CurrentView.ShowAsync(token);
            if (token.IsCancellationRequested)
                return;

            // The rotation timer spans several pulse cycles and is restarted only after a
            // rotation.
            var rotation = CurrentView.WaitAsync(alertSpot.Facade.RotationRate, token);
            while (!token.IsCancellationRequested)
            {
                // This runs on every pulse, but the repository only lets the first call per
                // feature id go through.
                HandleImpression(alertSpot);

                // The pulse timer starts before the animation runs, so the pulse period includes
                // the animation's own time.
                var pulsate = CurrentView.WaitAsync(alertSpot.Facade.PulseRate, token);
                await CurrentView.PulsateAsync(token);

                if (token.IsCancellationRequested)
                    return;

                // wait rotation or pulse and continue
                var task = await Task.WhenAny(rotation, pulsate);
                if (token.IsCancellationRequested)
                    return;

                if (task == rotation)
                {
                    // The list wraps to the first node after the last one, and the node is null
                    // only when the list is empty.
                    node = node.Next ?? _alertSpots.First;
                    if (node == null)
                    {
                        // With no spots left, the current host is hidden and cleared and the
                        // carousel ends.
                        await CurrentView.HideAsync(token);
                        if (token.IsCancellationRequested)
                            return;

                        CurrentView.RemoveContent();
                        break;
                    }

                    // With a single spot, the next node is the same spot, so there is no swap and
                    // only the rotation timer restarts.
                    if (alertSpot != node.Value)
                    {
                        alertSpot = node.Value;
                        // The next host is filled before both animations run, so the new spot is
                        // already showing while the old one hides.
                        NextView.SetContent(alertSpot.View);

                        await Task.WhenAll(CurrentView.HideAsync(token), NextView.ShowAsync(token));
                        if (token.IsCancellationRequested)
                            return;

                        // The old host is cleared only after its hide finishes, because SetContent
                        // throws on a host that still has content.
                        CurrentView.RemoveContent();
                        CurrentView = NextView;
                    }

                    rotation = CurrentView.WaitAsync(alertSpot.Facade.RotationRate, token);
                }
            }
        }

        private async Task AddAlertSpotAsync(FeatureModel feature)
        {
            var stopToken = StopToken;
            OperationResult<IContentView> result;
            try
            {
                // The view provider runs through TaskUtils.Run with the stop token.
                result = await TaskUtils.Run(() => _viewProvider.GetAsync(feature.RenderingModel, stopToken), stopToken);
            }
            catch (OperationCanceledException) when (stopToken.IsCancellationRequested)
            {
                return;
            }

            // A result that did not complete is skipped without logging, and the spot is not
            // added.
            if (!result.IsCompleted)
                return;

            var view = result.Result;
            if (stopToken.IsCancellationRequested)
            {
                // The view was produced after stop, so it is disposed here because nothing else
                // owns it yet.
                view.DisposeIfNotNull();
                return;
            }

            await _featuredSystemViewDecorator.DecorateContentAsync(view, feature, this, stopToken,
                new FeatureComponentsBinderParameters(true, null)
                {
                    CustomHandlers = new IComponentActionHandler[] { _alertSpotLinkActionCustomHandler }
                });

            var alertSpot = new AlertSpot(new AlertSpotComponentFacade(feature), view);
            _alertSpots.AddLast(alertSpot);

            // The feature is registered for expiration only after it is in the list, so an
            // expiration event can find it there.
            _featureExpirationObserver.AddFeature(feature);
            // Only the first call has an effect and releases the waiting carousel.
            _alertSpotReceivedSource.TrySetResult(true);
        }

        private async void HandleImpression(AlertSpot alertSpot)
        {
            var model = alertSpot.Facade.ImpressionModel;
            var featureId = model.FeatureId;

#pragma warning disable GS002
            // TryAdd claims the feature id before the asynchronous processing, so pulses that come
            // later while processing is still running do not process the impression again.
            if (_impressionRepository.TryAdd(featureId))
            {
                var processingResult = await _featureWorkflowProcessor.ProcessImpressionAsync(model, StopToken);
                // A cancelled impression releases its claim, so the next display can try again;
                // other results keep the id claimed.
                if (processingResult.IsCancelled)
                    _impressionRepository.TryRemove(featureId);
            }
#pragma warning restore GS002
        }

        private void SetAlertSpotDisabled(bool disabled)
        {
            foreach (var alertSpot in _alertSpots)
            {
                alertSpot.Facade.Disabled = disabled;
            }
        }

        #endregion
    }
}
