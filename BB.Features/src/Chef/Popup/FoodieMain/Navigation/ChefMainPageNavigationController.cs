/*
 * Closes the chef popup when the main page's back button is pressed. The navigation component
 * arrives through Parameters and is captured during initialize. The close handler is attached only
 * between start and stop, so presses while the controller is stopped are ignored.
 */
using BB.Controllers;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using Action = System.Action;

namespace BB.Features.Chef.Popup.FoodieMain.Navigation {
    internal class ChefMainPageNavigationController : ControllerBase {
        private readonly Parameters _parameters;
        private readonly IChefNavigationService _navigationService;
        private IChefMainPageNavigationComponent _navigationComponent;

        public ChefMainPageNavigationController(Parameters parameters, IChefNavigationService navigationService) {
            _navigationService = navigationService;
            _parameters = parameters;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() {
            // Must run before OnStart, which subscribes on this reference.
            _navigationComponent = _parameters.NavigationComponent;
        }

        protected override void OnStart() {
            // Paired with the removal in OnStop, so a stop and a later start never leave two
            // handlers attached.
            _navigationComponent.CloseClicked += OnCloseClicked;
        }
        
        protected override void OnStop() {
            _navigationComponent.CloseClicked -= OnCloseClicked;
        }

        protected override void OnDispose() {
        }

        private void OnCloseClicked() {
            _navigationService.CloseChef();
        }

        /// <summary>
        /// Carries the page's navigation component into this controller when it is created.
        /// </summary>
        internal class Parameters {
            public readonly IChefMainPageNavigationComponent NavigationComponent;

            public Parameters(IChefMainPageNavigationComponent navigationComponent) {
                NavigationComponent = navigationComponent;
            }
        }
    }
}
