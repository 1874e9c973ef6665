/*
 * Runs the main chef page's lifecycle. On initialize it asks the view factory for the page, then
 * passes itself and the page to the initializer, which sets up the page's controllers. Start and
 * stop do nothing here. Dispose releases the page, and a back request closes the chef popup
 * through the navigation service.
 */
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;

namespace BB.Features.Chef.Popup.FoodieMain {
    internal class ChefMainPageController : ChefPageControllerBase {
        private readonly IChefPageControllersInitializer<IChefMainPage> _chefMainPageControllersInitializer;
        private readonly IMainPageViewFactory _mainPageViewFactory;
        private readonly IChefNavigationService _navigationService;

        private IChefMainPage _page;

        public ChefMainPageController(IChefPageControllersInitializer<IChefMainPage> chefMainPageControllersInitializer, IMainPageViewFactory mainPageViewFactory, NavigationStack navigationStack, IChefNavigationHolder navigationHolder, IChefNavigationService navigationService) : base(navigationStack, navigationHolder) {
            _chefMainPageControllersInitializer = chefMainPageControllersInitializer;
            _mainPageViewFactory = mainPageViewFactory;
            _navigationService = navigationService;
        }

        /// <summary>
        /// Null until OnInitialize has created the page.
        /// </summary>
        public override IChefPage Page => _page;

        /// <summary>
        /// The initializer receives this controller and the fresh page, so the page has to exist
        /// before that call.
        /// </summary>
        protected override void OnInitialize() {
            _page = _mainPageViewFactory.CreateMainPage();
            _chefMainPageControllersInitializer.Initialize(this, _page);
        }

        protected override void OnStart() {
        }

        protected override void OnStop() {
        }

        protected override void OnDispose() {
            // Relies on OnInitialize having run, because the page is only created there.
            _page.Dispose();
        }

        /// <summary>
        /// Going back from the main page closes the whole chef popup instead of returning to an
        /// earlier page.
        /// </summary>
        protected override void GetBack() {
            _navigationService.CloseChef();
        }
    }
}
