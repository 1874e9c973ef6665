/*
 * Owns the rules page. At initialization it creates the page from a path resolved for the session
 * and hands the page, with this controller, to the rules page initializer. While started it routes
 * the page's back button to GetBack, which asks the navigation service to go back. The page is
 * disposed together with the controller.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Common;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Rules
{
    internal class ChefRulesPageController : ChefPageControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private readonly IChefRulesPageControllersInitializer _chefRulesPageControllersInitializer;
        private readonly IChefNavigationService _navigationService;

        private IChefRulesPage _page;
        
        public ChefRulesPageController(
            IUiFactory uiFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            IChefRulesPageControllersInitializer chefRulesPageControllersInitializer,
            NavigationStack navigationStack,
            IChefNavigationService navigationService, 
            IChefNavigationHolder navigationHolder)
            : base(navigationStack, navigationHolder)
        {
            _uiFactory = uiFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
            _chefRulesPageControllersInitializer = chefRulesPageControllersInitializer;
            _navigationService = navigationService;
        }

        public override IChefPage Page => _page;

        protected override void OnInitialize()
        {
            _page = _uiFactory.Create<IChefRulesPage>(_chefResourcesPathResolver.GetPageContentPath(_chefSession.Id, ChefPage.Rules), true);
            // The initializer receives both this controller and the page, after the page has been
            // created.
            _chefRulesPageControllersInitializer.Initialize(this, _page);
        }
        
        protected override void OnStart()
        {
            // Base start runs before subscribing and base stop runs after unsubscribing, so the
            // base calls wrap this controller's own wiring.
            base.OnStart();
            _page.BackButtonClicked += OnBackButtonClicked;
        }

        protected override void OnStop()
        {
            _page.BackButtonClicked -= OnBackButtonClicked;
            base.OnStop();
        }

        protected override void OnDispose()
        {
            // The container registers the page as externally owned, so the page is disposed here.
            _page.Dispose();
        }
        
        protected override void GetBack()
        {
            _navigationService.NavigateBack();
        }

        private void OnBackButtonClicked()
        {
            // Back button clicks take the same path as any other call to GetBack.
            GetBack();
        }
    }
}
