/*
 * Shows the stars progress widget inside the header and plays milestone animations as stars arrive
 * for the current city. OnInitialize creates the star view and the tooltip and takes a snapshot of
 * the session's stars progress as the initial state. Each StarsAdded event for the current city
 * queues the progress at that moment. A single ProcessAnimationsAsync run drains the queue while
 * in-game notifications are disabled, then may show the unlock and first-time tooltips. After the
 * drain, a handler whose snapshot is at the last milestone may offer a popup for the next bingo
 * city that still has incomplete stars.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.ToNextCityPopup;
using BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.ToNextCityPopup.Views;
using BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.Views;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.ErrorHandling;
using BB.Features.Events;
using BB.Features.InGameNotifications;
using BB.Features.Stars;
using BB.Features.Stars.Communication;
using BB.Features.Stars.Models;
using BB.Features.Stars.Views;
using BB.UI.Controls;
using BB.Utils;
using Monosyne.Components;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars
{
    internal class StarsHeaderWidgetController : ControllerBase
    {
        /// <summary>
        /// Carries the overlay view from the header table controller, which owns it and attaches it
        /// to the layout.
        /// </summary>
        public class Parameters
        {
            public readonly IHeaderWithStarsOverlayView Overlay;

            public Parameters(IHeaderWithStarsOverlayView overlay)
            {
                Overlay = overlay;
            }
        }
        
        private readonly Parameters _parameters;
        private readonly IUiFactory _uiFactory;
        private readonly IStarsHeaderViewFactory _viewFactory;
        private readonly IStarsProgressEventProducer _eventProducer;
        private readonly IBingoSession _bingoSession;
        private readonly IStarsFeatureSettings _settings;
        private readonly IStarsApi _api;
        private readonly INetworkExecutionStrategyBuilder _builder;
        /// <summary>
        /// Holds one progress snapshot per accepted StarsAdded event, animated in arrival order.
        /// </summary>
        private readonly Queue<StarsProgressInfo> _animationQueue;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly IShowToNextCityPopupCommand _showToNextCityPopupCommand;
        private readonly INotificationService _notificationService;
        
        private IStarsHeaderView _starView;
        private IStarsFirstTimeUserExperienceTooltip _tooltip;
        /// <summary>
        /// This snapshot from initialization is the reference for the unlock and last milestones,
        /// not the live session progress.
        /// </summary>
        private StarsProgressInfo _initialProgressInfo;
        /// <summary>
        /// This is true while a drain loop runs. Only ProcessAnimationsAsync sets it, and its
        /// finally block clears it.
        /// </summary>
        private bool _animationsInProcess;
        /// <summary>
        /// Holds the running drain, so handlers that arrive while it runs await the same task
        /// instead of starting another.
        /// </summary>
        private Task _animationsTask = Task.CompletedTask;

        public StarsHeaderWidgetController(
            Parameters parameters,
            IUiFactory uiFactory,
            IStarsHeaderViewFactory viewFactory,
            IStarsProgressEventProducer eventProducer,
            IBingoSession bingoSession, 
            IStarsFeatureSettings settings,
            IStarsApi api,
            INetworkExecutionStrategyBuilder builder,
            Func<int, ICityFacade> cityFacadeFactory,
            IShowToNextCityPopupCommand showToNextCityPopupCommand,
            INotificationService notificationService)
        {
            _parameters = parameters;
            _uiFactory = uiFactory;
            _viewFactory = viewFactory;
            _eventProducer = eventProducer;
            _bingoSession = bingoSession;
            _settings = settings;
            _api = api;
            _builder = builder;
            _cityFacadeFactory = cityFacadeFactory;
            _showToNextCityPopupCommand = showToNextCityPopupCommand;
            _notificationService = notificationService;
            _animationQueue = new Queue<StarsProgressInfo>();
        }

        public IHeaderWithStarsOverlayView Overlay => _parameters.Overlay;

        protected override void OnInitialize()
        {
            _starView = _viewFactory.Create(_bingoSession.City.Id);
            _tooltip = _uiFactory.Create<IStarsFirstTimeUserExperienceTooltip>(true);
            _initialProgressInfo = _bingoSession.StarsProgress;
        }
        
        protected override void OnStart()
        {
            // The view is attached on start and detached on stop without disposal, so a later
            // start can attach it again; OnDispose frees it.
            Canvas.AddChild(_starView);
            _eventProducer.StarsAdded += OnStarsAdded;
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_starView, ComponentRemoveMode.Detach);
            _eventProducer.StarsAdded -= OnStarsAdded;
        }

        protected override void OnDispose()
        {
            _tooltip.Dispose();
            _starView.Dispose();
        }

        private async void OnStarsAdded(int cityId, long amount)
        {
            // Stars added for any other city are ignored.
            if (_bingoSession.City.Id != cityId)
            {
                return;
            }

            // The progress is read when the event arrives. Two quick events therefore queue two
            // snapshots, and each one is animated in turn.
            var info = _bingoSession.StarsProgress;
            _animationQueue.Enqueue(info);
            
            // Only one handler drains the queue; later events enqueue and wait for the running
            // loop to pick them up.
            if (!_animationsInProcess)
            {
                _animationsTask = ProcessAnimationsAsync(StopToken);
            }
            // Every handler awaits the shared drain. That drain also plays snapshots queued after
            // it started, so each handler resumes only once the queue is empty.
            await _animationsTask;

            // The controller may have died while the animations played; in that case no popup is
            // offered.
            if (IsControllerDead)
            {
                return;
            }

            // This check uses this event's own snapshot, so only an event that reached the last
            // milestone looks for a next city whose stars are not all complete.
            if (info.IsAtLastMilestone && TryGetNextUncompletedBingoCityId(out var nextCityId))
            {
                // The popup gets a child view context, and notifications are disabled while it is
                // open; both are disposed when the popup's task ends.
                using (var context = ViewContext.CreateChild())
                using (_notificationService.Disable())
                {
                    var popupResult = await _showToNextCityPopupCommand.ExecuteAsync(nextCityId, context, StopToken);
                    // The map transition is dispatched only if the controller is still alive, the
                    // popup completed, and the player chose ToNextCity.
                    if (IsControllerAlive && popupResult.IsCompleted && popupResult.Result == ToNextCityPopupResult.ToNextCity)
                    {
                        DispatchBubblingEvent(new ReturnToMapWithPostcardOpeningEvent(_bingoSession.City.Id, nextCityId));
                    }
                }
            }
        }

        private async Task ProcessAnimationsAsync(CancellationToken token)
        {
            // The flag is set before the first await, so an event raised during the first
            // animation sees it and only enqueues.
            _animationsInProcess = true;
            
            // Cancellation of the stop token ends the drain without an exception reaching the
            // handlers. Other exceptions propagate to every awaiting handler, and the flag is
            // cleared in every case.
            try
            {
                // In-game notifications stay disabled for the whole drain, including the tooltip
                // step after the queue empties.
                using (_notificationService.Disable(NotificationType.InGameNotification))
                {
                    await RunAnimationLoopAsync(token);
                }
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
            }
            finally
            {
                _animationsInProcess = false;
            }
        }

        private async Task RunAnimationLoopAsync(CancellationToken token)
        {
            // The queue is checked again after each await, so snapshots added during an animation
            // are played by this same loop.
            while (_animationQueue.Any())
            {
                var progress = _animationQueue.Dequeue();
                var milestone = progress.Milestone;
                
                // The initial unlock milestone takes precedence, then last, then first, then
                // middle. Example: with an initial unlock milestone of 2, a snapshot at milestone
                // 2 plays the unlock animation. Without an unlock milestone, a snapshot at the
                // last milestone plays the last-win animation followed by fireworks.
                if (_initialProgressInfo.HasUnlockMilestone && milestone == _initialProgressInfo.UnlockMilestone)
                {
                    await _starView.ShowUnlockMilestoneAnimationAsync(milestone);
                }
                else if (progress.IsAtLastMilestone)
                {
                    await _starView.ShowLastWinMilestoneAnimationAsync(milestone);
                    await _starView.ShowFireworksMilestoneAnimationAsync();
                }
                else if (progress.IsAtFirstMilestone)
                {
                    await _starView.ShowFirstWinMilestoneAnimationAsync(milestone);
                }
                else
                {
                    await _starView.ShowMiddleWinMilestoneAnimationAsync(milestone);
                }
            }
            
            // After the queue empties, the live session progress, not a queued snapshot, is
            // compared with the initial unlock milestone. The tooltip appears only if they match
            // and another bingo city follows.
            if (_bingoSession.StarsProgress.Milestone == _initialProgressInfo.UnlockMilestone && IsThereBingoCityNext())
            {
                // ShowAsync is started without being awaited; its completion is observed through
                // _tooltip.Result.
                _tooltip.AsAwesome().ShowAsync(Overlay.GetTooltipPlaceholder(_initialProgressInfo.UnlockMilestone));
                
                await _tooltip.Result;
                if (IsControllerDead)
                {
                    return;
                }
            }
            
            // The token is passed on only to the impression request this step may send.
            HandleFirstTimeUserExperience(token);
        }

        private void HandleFirstTimeUserExperience(CancellationToken token)
        {
            // First-time guidance applies only to the city that the stars settings name for it.
            if (_settings.FirstTimeUserExperienceCityId != _bingoSession.City.Id)
            {
                return;
            }

            // At the first milestone, the well-done tooltip is shown at placeholder 1. At the
            // unlock milestone, the but-wait tooltip is shown at the last milestone's placeholder.
            // At the last milestone, no tooltip is shown and only the impression is sent.
            if (_bingoSession.StarsProgress.IsAtFirstMilestone)
            {
                _tooltip.AsWellDone().Show(Overlay.GetTooltipPlaceholder(1));
            }
            else if (_initialProgressInfo.HasUnlockMilestone && _bingoSession.StarsProgress.Milestone == _initialProgressInfo.UnlockMilestone)
            {
                _tooltip.AsButWait().Show(Overlay.GetTooltipPlaceholder(_initialProgressInfo.LastMilestone));
            }
            else if (_bingoSession.StarsProgress.IsAtLastMilestone)
            {
                SendFirstTimeUserExperienceImpression(token);
            }
        }

        /// <summary>
        /// The request goes through a silent strategy from the execution strategy builder, and the
        /// stop token cancels it. Its result is not used, and as an async void method it is not
        /// awaited.
        /// </summary>
        private async void SendFirstTimeUserExperienceImpression(CancellationToken token)
        {
            await _builder.ForSilentRequest(2301)
                .Build()
                .ExecuteAsync(() => _api.FirstTimeUserExperienceImpressionAsync(), token);
        }

        private bool IsThereBingoCityNext()
        {
            var cityFacade  = _cityFacadeFactory(_bingoSession.City.Id);
            // This is true only for a Bingo-category city whose facade finds a next city id
            // different from the current one; the found id itself is discarded.
            return _bingoSession.City.Category == CityCategory.Bingo && cityFacade.TryGetNextCityId(i => i != cityFacade.City.Id, out var _);
        }
        
        private bool TryGetNextUncompletedBingoCityId(out int nextCityId)
        {
            // When the city is not in the Bingo category, nextCityId stays 0 and the result is
            // false.
            nextCityId = 0;
            var cityFacade = _cityFacadeFactory(_bingoSession.City.Id);
            // For each candidate id, a separate facade is built to read that city's stars
            // progress; a city counts only if it is not yet at its last milestone.
            return _bingoSession.City.Category == CityCategory.Bingo &&
                   cityFacade.TryGetNextCityId(i => !_cityFacadeFactory(i).GetStarsProgressInfo().IsAtLastMilestone, out nextCityId);
        }
    }
}
