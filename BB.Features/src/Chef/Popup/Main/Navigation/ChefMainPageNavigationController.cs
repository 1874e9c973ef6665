/*
 * Controller for the main page's close and rules buttons. It builds the navigation component from
 * its Canvas during initialization. On start it hooks the click events and raises
 * MainPageNavigationReady, and on stop it unhooks them and clears that event. A close click closes
 * the chef through the navigation service, and a rules click moves to the rules page.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal class ChefMainPageNavigationController : ControllerBase
    {
        private readonly Func<ContainerNode, IChefMainPageNavigationComponent> _navigationComponentFactory;
        private readonly IChefNavigationService _navigationService;
        private readonly ChefEventAggregator _eventAggregator;
        private IChefMainPageNavigationComponent _navigationComponent;

        public ChefMainPageNavigationController(
            Func<ContainerNode, IChefMainPageNavigationComponent> navigationComponentFactory,
            IChefNavigationService navigationService,
            ChefEventAggregator eventAggregator)
        {
            _navigationComponentFactory = navigationComponentFactory;
            _navigationService = navigationService;
            _eventAggregator = eventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // OnInitialize has to run before OnStart, which uses this component without checking
            // it.
            _navigationComponent = _navigationComponentFactory.Invoke(Canvas);
        }

        protected override void OnStart()
        {
            _navigationComponent.CloseClicked += OnCloseClicked;
            _navigationComponent.RulesClicked += OnRulesClicked;

            // Raised only after both handlers are attached, so listeners reacting to readiness
            // already have working buttons.
            _eventAggregator.MainPageNavigationReady.Raise();
        }

        protected override void OnStop()
        {
            _navigationComponent.CloseClicked -= OnCloseClicked;
            _navigationComponent.RulesClicked -= OnRulesClicked;

            // Pairs with the Raise in OnStart, so each start and stop cycle raises and then clears
            // the ready event.
            _eventAggregator.MainPageNavigationReady.Clear();
        }

        protected override void OnDispose()
        {
        }

        private void OnCloseClicked()
        {
            _navigationService.CloseChef();
        }

        private void OnRulesClicked()
        {
            _navigationService.NavigateToPage(ChefPage.Rules);
        }
    }
}
