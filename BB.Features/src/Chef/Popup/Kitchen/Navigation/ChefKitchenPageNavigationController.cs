/*
 * Connects the kitchen page's buttons and an aggregator request to navigation. Close shuts the
 * whole chef feature through the navigation service, while back and the kitchen-close request send
 * a bubbling close event to ancestor controllers. Handlers are attached in OnStart and removed in
 * OnStop, so a stopped controller ignores clicks and requests.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.Navigation;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Kitchen.Navigation {
    internal class ChefKitchenPageNavigationController : ControllerBase {
        private readonly Func<ContainerNode, IChefKitchenPageNavigationComponent> _navigationComponentFactory;
        private readonly IChefCookingFlowManager _cookingFlowManager;
        private readonly IChefNavigationService _navigationService;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _session;
        private IChefKitchenPageNavigationComponent _navigationComponent;

        public ChefKitchenPageNavigationController(Func<ContainerNode, IChefKitchenPageNavigationComponent> navigationComponentFactory, IChefCookingFlowManager cookingFlowManager, IChefNavigationService navigationService, IChefNavigationHolder navigationHolder, ChefEventAggregator eventAggregator, IChefAnalytics chefAnalytics, ChefSession session) {
            _navigationComponentFactory = navigationComponentFactory;
            _cookingFlowManager = cookingFlowManager;
            _navigationService = navigationService;
            _navigationHolder = navigationHolder;
            _eventAggregator = eventAggregator;
            _chefAnalytics = chefAnalytics;
            _session = session;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() {
            // The navigation component is built on this controller's Canvas, the page node passed
            // in when the controller was created.
            _navigationComponent = _navigationComponentFactory(Canvas);
        }

        protected override void OnStart() {
            _navigationComponent.CloseClicked += OnCloseClicked;
            _navigationComponent.BackClicked += OnBackClicked;
            _navigationComponent.SpecialDishesPopupClicked += OnSpecialDishesPopupClicked;
            _eventAggregator.KitchenCloseRequested.Subscribe(OnKitchenCloseRequested);
        }

        /// <summary>
        /// Detaches exactly what OnStart attached, so repeated start and stop pairs leave no
        /// duplicate handlers.
        /// </summary>
        protected override void OnStop() {
            _navigationComponent.CloseClicked -= OnCloseClicked;
            _navigationComponent.BackClicked -= OnBackClicked;
            _navigationComponent.SpecialDishesPopupClicked -= OnSpecialDishesPopupClicked;
            _eventAggregator.KitchenCloseRequested.Unsubscribe(OnKitchenCloseRequested);
        }

        protected override void OnDispose() {}

        private void OnCloseClicked() {
            _navigationService.CloseChef();
        }

        private void OnBackClicked() {
            // Back does nothing while a cooking flow runs, keeping the kitchen open until the flow
            // ends.
            if (!_cookingFlowManager.FlowInProgress) DispatchBubblingEvent(CloseKitchenRequestEvent.Default);
        }

        private void OnKitchenCloseRequested() {
            // The aggregator request is acted on only while the kitchen page is current, so it
            // cannot close the kitchen from another page.
            if (_navigationHolder.CurrentPage == ChefPage.Kitchen) DispatchBubblingEvent(CloseKitchenRequestEvent.Default);
        }

        private void OnSpecialDishesPopupClicked() {
            // The analytics call is sent with the session id before the stamp card popup is
            // requested.
            _chefAnalytics.SendChefSpecialDishStampCardPopupViewFromKitchenClicked(_session.Id);
            _eventAggregator.SpecialDishStampCardPopupRequested.Raise();
        }
    }
}
