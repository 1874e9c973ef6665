/*
 * Drives the milestone progress popup. OnStart builds the popup from the facade's progress info,
 * wires the button, city and animation events, and starts the progress, objectives, daily bonus
 * and optional tutorial child controllers. It then awaits the popup and completes with
 * Unit.Nothing. A collect click runs the collect command under a spinner, raises Collected, and
 * waits for the animation-finished event before any feed post sharing. The animation events show
 * and dispose an invisible overlay, fade the popup and pick confetti from the cached _info, which
 * is refreshed after each animation; OnStop detaches the handlers OnStart attached.
 */
using System;
using System.Collections.Generic;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Events;
using BB.Features.Feed;
using BB.Features.MapMilestones.Commands;
using BB.Features.MapMilestones.Models;
using BB.Features.MapMilestones.Popups;
using BB.Features.MapMilestones.Tutorials;
using BB.Features.MapMilestones.Views;
using BB.UI.ShowingBehavior;
using Ioc;
using Monosyne;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.TypeExtensions;
using static BB.Utils.EventSourceExtensions;

namespace BB.Features.MapMilestones.Controllers
{
    public class MapMilestoneController : ControllerWithResultBase
    {
        private readonly IMapMilestoneFacade _milestoneFacade;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ICollectMapMilestoneCommand _collectCommand;
        private readonly MapMilestoneEventAggregator _eventAggregator;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IMapMilestoneTutorialFacade _tutorialFacade;
        private readonly IOpenMapMilestoneInfoCommand _openInfoCommand;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IMapMilestoneViewsFactory _viewsFactory;
        private readonly AuthenticatedSession _authenticatedSession;

        /// <summary>
        /// Null until the popup is created in OnStart, and stays null when creation is cancelled,
        /// which is why OnStop checks it before detaching popup handlers.
        /// </summary>
        private IMapMilestonePopup _popup;
        /// <summary>
        /// Progress snapshot read at start and read again after each collect animation finishes;
        /// the confetti choice uses its ObjectiveType.
        /// </summary>
        private MapMilestoneProgressInfo _info;
        /// <summary>
        /// Invisible overlay held from the collect animation's start event until its finish event.
        /// </summary>
        private IDisposable _overlay;

        public MapMilestoneController(
            IMapMilestoneFacade milestoneFacade,
            IShowPopupCommand showPopupCommand,
            ICreateControllerCommand createControllerCommand,
            ICollectMapMilestoneCommand collectCommand,
            MapMilestoneEventAggregator eventAggregator,
            IOverlayFactory overlayFactory,
            IMapMilestoneTutorialFacade tutorialFacade,
            IOpenMapMilestoneInfoCommand openInfoCommand,
            IFeedpostSharingCommand feedpostSharingCommand,
            IMapMilestoneViewsFactory viewsFactory,
            AuthenticatedSession authenticatedSession)
        {
            _milestoneFacade = milestoneFacade;
            _showPopupCommand = showPopupCommand;
            _createControllerCommand = createControllerCommand;
            _collectCommand = collectCommand;
            _eventAggregator = eventAggregator;
            _overlayFactory = overlayFactory;
            _tutorialFacade = tutorialFacade;
            _openInfoCommand = openInfoCommand;
            _feedpostSharingCommand = feedpostSharingCommand;
            _viewsFactory = viewsFactory;
            _authenticatedSession = authenticatedSession;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// All setup happens in OnStart, so initialization has nothing to do.
        /// </summary>
        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The token is read once before the first await and reused for every asynchronous step
            // of this start.
            var stopToken = StopToken;
            _info = _milestoneFacade.GetInfo();
            var popupResult = await _viewsFactory.CreatePopupAsync(_info, stopToken);
            // A cancelled popup creation cancels the controller and leaves _popup null, so no
            // handlers are attached.
            if (popupResult.IsCancelled)
            {
                Cancel();
                return;
            }

            _popup = popupResult.Result;
            _popup.Title = _info.MilestoneName;
            _popup.SetProgressRoadSign(_info.CurrentProgress, _info.MaxProgress);

            // The collect button is only touched while some objective reward is uncollected;
            // ShowCollectButton then shows it if objectives are pending, or disables it otherwise.
            if (!_milestoneFacade.AllObjectiveRewardsCollected)
            {
                ShowCollectButton();
            }

            if (_authenticatedSession.SupportsSharing && _milestoneFacade.HasPendingObjectives)
            {
                _popup.ShowShareCheckbox();
            }

            // Each active city entry gets a handler; OnStop removes them from the view models
            // returned by the same call.
            foreach (var cityStar in _popup.CityStarsProgressViewComponent.DataModel.GetMilestoneActiveCityViewModels())
            {
                cityStar.OpenCityClicked += OnOpenCityClicked;
            }

            _popup.CollectClicked += OnCollectClicked;
            _popup.InfoClicked += OnInfoClicked;

            // These two subscriptions are matched by the Unsubscribe calls in OnStop.
            _eventAggregator.CollectAnimationStarted.Subscribe(OnCollectAnimationStarted);
            _eventAggregator.CollectAnimationFinished.Subscribe(OnCollectAnimationFinished);

            // Child controllers are added before the popup is shown, filling its progress,
            // objectives, daily bonus and tutorial containers.
            AddAdditionalControllers();

            // Completion with Unit.Nothing waits until this await returns.
            await _showPopupCommand.ShowPopupAsync<Unit>(_popup, ViewContext, stopToken,
                ShowingBehaviors.DefaultNoTapOutside);
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            _eventAggregator.CollectAnimationStarted.Unsubscribe(OnCollectAnimationStarted);
            _eventAggregator.CollectAnimationFinished.Unsubscribe(OnCollectAnimationFinished);

            // _popup is null when creation was cancelled in OnStart, and in that case no popup
            // handlers were attached.
            if (_popup != null)
            {
                foreach (var cityStar in _popup.CityStarsProgressViewComponent.DataModel
                    .GetMilestoneActiveCityViewModels())
                {
                    cityStar.OpenCityClicked -= OnOpenCityClicked;
                }

                _popup.CollectClicked -= OnCollectClicked;
                _popup.InfoClicked -= OnInfoClicked;
            }
        }

        protected override void OnDispose()
        {
            _overlay.DisposeIfNotNull();
            _popup.DisposeIfNotNull();
        }

        private async void OnCollectClicked(bool needsSharing)
        {
            var stopToken = StopToken;
            CollectMapMilestoneResult collectResult;
            // The child view context and its spinner overlay last only for the collect request and
            // are disposed before the animation phase begins.
            using (var childContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childContext, OverlaySettings.SpinnerWithLightFadeOverlay))
            {
                // The button is disabled for the duration of the request so it cannot be clicked
                // again; UpdateCollectButton then sets it from the facade's updated state.
                _popup.DisableCollectButton();
                collectResult = await _collectCommand.ExecuteAsync(_milestoneFacade.MilestoneId, childContext, stopToken);
                UpdateCollectButton();
            }

            if (collectResult.IsSuccessful)
            {
                // The wait on CollectAnimationFinished starts before Collected is raised, so a
                // finish event raised during Raise is not missed; sharing runs only after the
                // animation ends.
                var waitAnimationTask = _eventAggregator.CollectAnimationFinished.WaitSafeAsync(stopToken);
                _eventAggregator.Collected.Raise(collectResult.ObjectivesCompleted);
                await waitAnimationTask;
                // needsSharing is the value passed with the popup's CollectClicked event.
                if (needsSharing)
                {
                    await _feedpostSharingCommand.ExecuteAsync(this, collectResult.FeedpostModel);
                }
            }
        }

        private async void OnInfoClicked()
        {
            await _openInfoCommand.ExecuteAsync(this);
        }

        private void OnOpenCityClicked(int cityId)
        {
            // The city id bubbles up to parent controllers as a postcard event, and then this
            // popup is closed.
            DispatchBubblingEvent(new ShowCityPostcardEvent(cityId));
            _popup.DoClose(Unit.Nothing);
        }

        private void OnCollectAnimationStarted()
        {
            // The overlay is kept in _overlay so OnCollectAnimationFinished can dispose it.
            _overlay = _overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay);
            _popup.FadeIn();

            // _info still holds the snapshot from before the collect, because it is refreshed only
            // when the animation finishes. Bronze shows no confetti, Silver shows light confetti,
            // Gold shows complete confetti, and any other value shows none.
            switch (_info.ObjectiveType)
            {
                case MapMilestoneObjectiveType.Bronze:
                    _popup.ShowNoConfetti();
                    break;
                case MapMilestoneObjectiveType.Silver:
                    _popup.ShowLightConfetti();
                    break;
                case MapMilestoneObjectiveType.Gold:
                    _popup.ShowCompleteConfetti();
                    break;
            }
        }

        private void OnCollectAnimationFinished(IReadOnlyList<int> _)
        {
            _overlay.DisposeIfNotNull();
            _popup.FadeOut();
            // Refreshing _info here makes the next collect animation pick confetti for the new
            // objective type.
            _info = _milestoneFacade.GetInfo();
        }

        private void AddAdditionalControllers()
        {
            // The progress controller gets a fresh GetInfo result rather than the cached _info.
            var progressParameters = new MapMilestoneProgressParameters(_popup.MilestoneProgressViewComponent,
                _milestoneFacade.GetInfo());

            _createControllerCommand.CreateAndAddController<MapMilestoneProgressController,
                MapMilestoneProgressParameters>(this, progressParameters);
            
            _createControllerCommand.CreateAndAddController<MapMilestoneObjectivesController, IMapMilestoneFacade>(this,
                _milestoneFacade, canvas: _popup.ObjectivesContainer);

            _createControllerCommand
                .CreateAndAddController<MapMilestoneDailyBonusController>(this, canvas: _popup.DailyBonusPanelContainer);

            if (_tutorialFacade.IsPopupTutorialAvailable)
            {
                _createControllerCommand
                    .CreateAndAddController<MapMilestonePopupTutorialController, IMapMilestoneFacade>(this,
                        _milestoneFacade,
                        viewContext: ViewContext,
                        canvas: _popup.TutorialContainer);
            }
        }

        /// <summary>
        /// Runs after every collect request, whatever the outcome. It hides the button once all
        /// objective rewards are collected and otherwise defers to ShowCollectButton; the share
        /// checkbox is refreshed only when the session supports sharing.
        /// </summary>
        private void UpdateCollectButton()
        {
            if (_milestoneFacade.AllObjectiveRewardsCollected)
            {
                _popup.HideCollectButton();
            }
            else
            {
                ShowCollectButton();
            }

            if (_authenticatedSession.SupportsSharing)
            {
                UpdateShareCheckbox();
            }
        }

        /// <summary>
        /// Shows the button when objectives are pending, and otherwise leaves it disabled.
        /// </summary>
        private void ShowCollectButton()
        {
            if (_milestoneFacade.HasPendingObjectives)
            {
                _popup.ShowCollectButton();
            }
            else
            {
                _popup.DisableCollectButton();
            }
        }

        /// <summary>
        /// Follows the same rule as at start: the checkbox is shown only while objectives are
        /// pending.
        /// </summary>
        private void UpdateShareCheckbox()
        {
            if (_milestoneFacade.HasPendingObjectives)
            {
                _popup.ShowShareCheckbox();
            }
            else
            {
                _popup.HideShareCheckbox();
            }
        }
    }
}
