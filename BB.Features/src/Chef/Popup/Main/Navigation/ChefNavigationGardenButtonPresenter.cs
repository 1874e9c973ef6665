/*
 * Drives the garden navigation button on the main chef page. Initialize stores the owning
 * controller, SetupView builds the button component through the factory and paints the current
 * garden status, and Start hands the component to the tutorial informer and subscribes to the
 * click and two aggregator events; Stop reverses all of this. SetupView must run before Start and
 * Stop, since both use the component without a null check. A click always sends analytics. While
 * tutorial steps are pending it then stops; otherwise it opens the garden page, or, when the
 * garden is disabled in settings, it shows an unavailable popup in a child view context of the
 * controller.
 */
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Garden.UnavailablePopup;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.Common;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal class ChefNavigationGardenButtonPresenter : IChefMainPageNavigationButtonPresenter
    {
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefTutorialStepsHolder _tutorialStepsHolder;
        private readonly IChefGardenButtonTutorialViewInformer _gardenButtonComponentInformer;
        private readonly System.Func<ContainerNode, IChefGardenButtonComponent> _chefGardenButtonComponentFactory;
        private readonly ChefSettings _chefSettings;
        private readonly ChefSession _chefSession;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IShowGardenUnavailablePopupCommand _showGardenUnavailablePopupCommand;
        private readonly IChefNavigationService _navigationService;
        /// <summary>
        /// Set in Initialize and used only by a click on a disabled garden, for its view context
        /// and stop token.
        /// </summary>
        private ControllerBase _controller;
        private IChefGardenButtonComponent _component;

        public ChefNavigationGardenButtonPresenter(
            System.Func<ContainerNode, IChefGardenButtonComponent> chefGardenButtonComponentFactory,
            ChefSettings chefSettings,
            ChefSession chefSession,
            ChefEventAggregator eventAggregator,
            IShowGardenUnavailablePopupCommand showGardenUnavailablePopupCommand,
            IChefNavigationService navigationService,
            IChefAnalytics chefAnalytics,
            IChefTutorialStepsHolder tutorialStepsHolder,
            IChefGardenButtonTutorialViewInformer gardenButtonComponentInformer)
        {
            _chefGardenButtonComponentFactory = chefGardenButtonComponentFactory;
            _chefSettings = chefSettings;
            _chefSession = chefSession;
            _eventAggregator = eventAggregator;
            _showGardenUnavailablePopupCommand = showGardenUnavailablePopupCommand;
            _navigationService = navigationService;
            _chefAnalytics = chefAnalytics;
            _tutorialStepsHolder = tutorialStepsHolder;
            _gardenButtonComponentInformer = gardenButtonComponentInformer;
        }

        public void Initialize(ControllerBase controller)
        {
            _controller = controller;
        }

        public void SetupView(ContainerNode view)
        {
            _component = _chefGardenButtonComponentFactory(view);

            UpdateComponent(_chefSession.GardenStatus);
        }

        public void Start()
        {
            // Exposes the live component to the tutorial through the informer; Stop sets it back
            // to null.
            _gardenButtonComponentInformer.GardenButton = _component;

            _component.Clicked += OnGardenButtonClicked;
            _eventAggregator.GardenShowNewSeedTooltipRequested.Subscribe(OnShowNewSeedTooltipRequested);
            _eventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
        }

        public void Stop()
        {
            _gardenButtonComponentInformer.GardenButton = null;

            _component.Clicked -= OnGardenButtonClicked;
            _eventAggregator.GardenShowNewSeedTooltipRequested.Unsubscribe(OnShowNewSeedTooltipRequested);
            _eventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
        }

        /// <summary>
        /// Virtual, so a subclass can report a different event. It runs on every click, including
        /// clicks ignored during the tutorial.
        /// </summary>
        protected virtual void SendAnalytics()
        {
            _chefAnalytics.SendGardenButtonFromKitchenClicked(_chefSession.Id);
        }

        /// <summary>
        /// The mode is ignored: every data update repaints the button from the session's garden
        /// status.
        /// </summary>
        private void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
        {
            UpdateComponent(_chefSession.GardenStatus);
        }

        private void OnShowNewSeedTooltipRequested()
        {
            // Reads the session's current category and the restaurant's last completed category,
            // so both must be set when this request arrives.
            _chefAnalytics.SendNewSeedAndSpotAvailableTooltipImpression(_chefSession.Id, _chefSession.UserTier.Id, _chefSession.CurrentCategory.Id);
            _component.ShowNewSeedTooltip(_chefSession.Restaurant.LastCompletedCategory.OrderId);
        }

        /// <summary>
        /// As an async void handler, any exception from the popup command is not returned to the
        /// component that raised Clicked.
        /// </summary>
        private async void OnGardenButtonClicked()
        {
            SendAnalytics();

            // Returns after analytics, so clicks during the tutorial are counted but never
            // navigate.
            if (_tutorialStepsHolder.HasSteps)
            {
                return;
            }

            if (_chefSettings.ChefGardenEnabled)
            {
                _navigationService.NavigateToPage(ChefPage.Garden);
            }
            else
            {
                // The child context is disposed once the popup command finishes or throws, and the
                // command gets the controller's stop token.
                using (var childViewContext = _controller.ViewContext.CreateChild())
                {
                    await _showGardenUnavailablePopupCommand.ExecuteAsync(childViewContext, _controller.StopToken);
                }
            }
        }

        /// <summary>
        /// Passes the three status flags straight to the component, which decides how to display
        /// them.
        /// </summary>
        private void UpdateComponent(Domain.Models.ChefGardenStatusModel gardenStatus)
        {
            _component.UpdateStatus(gardenStatus.IsReadyForCollecting, gardenStatus.IsReadyForWatering, gardenStatus.ShouldShowFirstSeedReadyForWateringTooltip);
        }
    }
}
